/*
 * Barricade whose state lives in an AI_Agent's health. Above half of BaseHealth it shows the full
 * mesh, above zero the half mesh, and at zero the destroyed mesh; reaching zero also kills the
 * agent. Interacting toggles between destroyed and fully rebuilt, and the prompt label follows the
 * health.
 */
using UnityEngine;
using System;
using JetBrains.Annotations;

public class InteractionTarget_Barricade : InteractionTarget
{
    public GameObject Full;
    public GameObject Half;
    public GameObject Destroyed;

    private AI_Agent aiAgent;

    protected override void Init()
    {
        aiAgent = aiAgent ?? GetComponent<AI_Agent>();
        aiAgent.OnHealthChanged += ShowBarrcadeMesh;
        // Arena levels start with the barricade destroyed and interactable; other levels start at
        // 300 health and not interactable.
        aiAgent.Health = Singleton<Levels_Manager>.GetInstance().currentLevel.isArena ? 0 : 300;
        Interactable = aiAgent.Health == 0;
        aiAgent.OnHealthChanged += Radar;
    }

    void Radar()
    {
        aiAgent.ShowOnRadar = Interactable;
    }

    void ShowBarrcadeMesh()
    {
        // With BaseHealth 300, health 200 shows Full, 150 shows Half because it is not above 150,
        // and 0 shows Destroyed.
        Full.SetActive(aiAgent.Health > aiAgent.BaseHealth / 2);
        Half.SetActive(aiAgent.Health > 0 && !(aiAgent.Health > aiAgent.BaseHealth / 2));
        Destroyed.SetActive(aiAgent.Health <= 0);

        if (aiAgent.Health <= 0)
        {
            aiAgent.Die();
            Singleton<InteractionManager>.GetInstance().ClearTarget( this);
        }
    }

    public void CoolDown()
    {
        // Invoke calls SetInteractable by name after 60 seconds, so renaming that method breaks
        // the cooldown.
        Invoke("SetInteractable", 60);
    }

    void SetInteractable()
    {
        Interactable = true;
    }

    public override void isPlayer()
    {
        UpdateTarget();
    }
    
    public override void NotPlayer(Collider other)
    { }

    public override void Interact(bool byscript = false)
    {
        base.Interact(false);
        if (aiAgent.Health <= 0)
        {
            aiAgent.Health = aiAgent.BaseHealth;
            Interactable = true;
        }
        else
        {
            aiAgent.Health = 0;
        }
        UpdateTarget();
    }

    void UpdateTarget()
    {
        Singleton<InteractionManager>.GetInstance().ClearTarget( this);
        // The label is "Destroy" while the barricade stands and "Construct" when it is destroyed;
        // the final flag is true only when destroyed.
        Singleton<InteractionManager>.GetInstance().SetTarget(this, TimeToFill, aiAgent.Health > 0 ? "Destroy" : "Construct", aiAgent.Health <= 0);
    }

    public override void Drop()
    {
        
    }
}
