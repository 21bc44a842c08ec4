/*
 * Handles hits on a zombie's leg and triples damage both for the shoot-off roll and for the agent,
 * so a 20-point hit counts as 60. Blowing a leg off goes through the AI unit's leg count, found by
 * the id the base class waits for.
 */
using UnityEngine;

public class Zombie_Leg : Zombie_Damager
{
    private const int BaseChanse = 30;
    private const int DamageMultiplier = 3;

    public PhysicMaterial ShootOffEffect;
    public PhysicMaterial Blow;

    public override void Hit(int damage)
    {
        if (GetShootOff(damage * DamageMultiplier, this))
            BlowIt();

        Agent.TakeDamage(damage * DamageMultiplier);
        Singleton<StatisticsManager>.GetInstance().LegShots++;
    }

    public override void Explosion(Vector3 position)
    {
        transform.localScale = Epsilon;
    }

    public override void BlowIt()
    {
        // With one leg left and CanShootSecondLeg false, the leg stays and no effect plays,
        // although Hit has already applied the damage.
        if (Singleton<NewAI>.GetInstance().AIUnits[AIUnitId].LegsCount == 1 && !Singleton<NewAI>.GetInstance().AIUnits[AIUnitId].CanShootSecondLeg)
            return;
        Singleton<NewAI>.GetInstance().AIUnits[AIUnitId].LegsCount--;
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
