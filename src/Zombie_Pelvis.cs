/*
 * Handles hits on a zombie's pelvis: hits pass damage unchanged, an explosion deals the agent's
 * full remaining health, and the pelvis never blows off.
 */
using UnityEngine;

public class Zombie_Pelvis : Zombie_Damager
{
    public override void Hit(int damage)
    {
        Agent.TakeDamage(damage);
    }

    public override void Explosion(Vector3 position)
    {
        Agent.TakeDamage(Agent.Health);
    }
    public override void BlowIt() 
    {
    }
}
