/*
 * Handles hits on a zombie's arm: every hit rolls for shooting the arm off, applies the damage to
 * the owning agent and counts an arm shot. Blowing the arm off unlocks the break-it achievement
 * once, spawns a detach effect and a blast effect, and shrinks the arm to the base class's tiny
 * scale.
 */
using UnityEngine;

public class Zombie_Arm : Zombie_Damager
{
    private const int BaseChanse = 30;
    private const int DamageMultiplier = 1;

    public PhysicMaterial ShootOffEffect;
    public PhysicMaterial Blow;//взрывной эффект

    public override void Hit(int damage)
    {
        //попадание
        if (GetShootOff(damage * DamageMultiplier, this)) 
        //Разрушить
            BlowIt();
        //сделать дамаг
        Agent.TakeDamage(damage * DamageMultiplier);
        Singleton<StatisticsManager>.GetInstance().ArmShots++;
    }

    public override void Explosion(Vector3 position)
    {
        // An explosion only hides the arm, with no damage and no effects.
        transform.localScale = Epsilon;
    }

//взрыв
    public override void BlowIt()
    {
        if (!achiev_Break_It)
        {
            Singleton<Dispather>.GetInstance().Achievements.UnlockAchievement(AchievementListZD2.achievement_break_it);
            achiev_Break_It = true;
        }

        Singleton<EffectManager>.GetInstance().InstantiateEffect(ShootOffEffect, transform.position - transform.up * 0.2f, transform.up, transform.parent);
        Singleton<EffectManager>.GetInstance().InstantiateEffect(Blow, transform.position, transform.up);

        transform.localScale = Epsilon;
    }
}
