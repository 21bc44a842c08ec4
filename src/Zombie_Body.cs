/*
 * Handles hits on a zombie's torso: hits raise the blood tint on every zombie material and pass
 * damage to the agent without a shoot-off roll. An explosion blows the body apart, which unlocks
 * break-it once, spawns an effect, hides the body and kills the agent.
 */
using UnityEngine;

public class Zombie_Body : Zombie_Damager
{
    private const int BaseChanse = 3;
    private const int DamageMultiplier = 1;

    public PhysicMaterial Blow;

    public override void Hit(int damage)
    {
        foreach (Material material in Agent.ZombieMaterials)
        {
            Vector4 BloodColor = material.GetVector("_BloodColor");
            // Adds a tenth of the damage to the first component, capped at 1.07; damage 3 adds
            // 0.3, and damage 25 reaches the cap in one hit.
            BloodColor.x += damage / 10f;
            BloodColor.x = Mathf.Clamp(BloodColor.x, 0, 1.07f);
            material.SetVector("_BloodColor", BloodColor);
        }
        Agent.TakeDamage(damage * DamageMultiplier);
    }

    public override void Explosion(Vector3 position)
    {
        BlowIt();
    }

    public override void BlowIt()
    {
        if (!achiev_Break_It)
        {
            Singleton<Dispather>.GetInstance().Achievements.UnlockAchievement(AchievementListZD2.achievement_break_it);
            achiev_Break_It = true;
        }
        Singleton<EffectManager>.GetInstance().InstantiateEffect(Blow, transform.position + transform.up * 0.5f, transform.up);
        transform.localScale = Epsilon;
        //Убить вся тушку энимешена   
        Agent.Die();
    }
}
