/*
 * Handles hits on a zombie's head: each hit rolls for blowing the head off, then kills the agent
 * outright unless the weapon is a projectile weapon, which deals ordinary damage. Every hit counts
 * a headshot. Blowing the head off unlocks the headshot achievement once, using its own static
 * flag, then spawns two effects and shrinks the head.
 */
using UnityEngine;

public class Zombie_Head : Zombie_Damager
{
    private const int BaseChanse = 80;
    private const int DamageMultiplier = 1;

    public PhysicMaterial HeadBlowEffect;
    public PhysicMaterial ShootOffEffect;

    public override void Hit(int damage)
    {
        if (GetShootOff(damage * DamageMultiplier, this))
            BlowIt();

        // The kill or the damage happens whether or not the roll succeeded.
        if (Player.CurrentWeapon.WeaponClass == Weapon.WeaponClassType.Projectile)
            Agent.TakeDamage(damage);
        else
            Agent.Die();
        Singleton<StatisticsManager>.GetInstance().HeadShots++;
    }

    public override void Explosion(Vector3 position)
    {
        transform.localScale = Epsilon;
    }

    public override void BlowIt()
    {
        if (!achiev_Head_Shot)
        {
            Singleton<Dispather>.GetInstance().Achievements.UnlockAchievement(AchievementListZD2.achievement_headshot);
            achiev_Head_Shot = true;
        }

        Singleton<EffectManager>.GetInstance().InstantiateEffect(ShootOffEffect, transform.position - transform.up * 0.2f, transform.up, transform.parent);
        Singleton<EffectManager>.GetInstance().InstantiateEffect(HeadBlowEffect, transform.position + transform.up * 0.2f, transform.up);

        transform.localScale = Epsilon;
    }
}
