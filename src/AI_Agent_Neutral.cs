/*
 * Bystanders that lure idle zombies into feeding on them. Init readies a kinematic body and
 * registers the unit with NewAI. Any hit kills outright, and death only stops navigation.
 */
using UnityEngine;
using UnityEngine.UI;

public class AI_Agent_Neutral : AI_Agent
{
    private Rigidbody rb;

    public override void Init()
    {

        rb = gameObject.GetComponent<Rigidbody>();

        if (rb == null)
            rb = gameObject.AddComponent<Rigidbody>();

        rb.isKinematic = true;

        if (root_bone == null)
            root_bone = GetComponentInChildren<SkinnedMeshRenderer>().rootBone.gameObject;
        
        AIType = _AI_Type.Neutral_AI;

        OnHealthChanged += EatTrigger;

        Health = BaseHealth;

        Singleton<NewAI>.GetInstance().RegisterNeutralUnit(gameObject);
    }

    protected override void TriggerEnterAction(Collider other)
    {
        if(other.tag == "Enemy")
        {
          
            // Enemy tags sit on child colliders, so the agent is taken from the parent chain.
            AI_Agent_Enemy agent = other.GetComponentInParent<AI_Agent_Enemy>();

            // Only a living enemy with neither a chase target nor a meal is redirected to eat this
            // bystander's root bone.
            if (agent.Health > 0 && agent.CurrentTarget == null && agent.EatTarget == null)
            {
                agent.EatTarget = root_bone;
                agent.GetUnit().SetEat();
            }
        }
    }
    
    public override void TakeDamage(int DamageValue)
    {
        // Health drops to zero whatever the damage value.
        Health = 0;
    }

    public override void Die()
    {
        GetComponent<NavMeshAgent>().enabled = false;
    }

    private void OnDestroy()
    {
    }
}
