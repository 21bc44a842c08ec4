/*
 * Interaction target that, when used, releases its rigidbody to physics. 1.5 seconds later it
 * plays the boss's death animation, shakes the camera through the ScriptEditor and advances the
 * script. Using it turns interaction off until Enable is called. Interact here does not invoke the
 * base onInteract event.
 */
using UnityEngine;
using System.Collections;
using JetBrains.Annotations;

public class InteractionTarget_PhysicsControl : InteractionTarget
{
    public Animator BossAnimator;

    public string text;
    public AudioClip InteractSound;
    public bool NextScriptStep;
    public bool InteractableByDefault = true;

    protected override void Init()
    {
        Interactable = InteractableByDefault;
    }

    public override void isPlayer()
    {
        Singleton<InteractionManager>.GetInstance().SetTarget( this, TimeToFill, text, true);
    }
    
    public override void NotPlayer(Collider other)
    { }

    public override void Interact(bool byscript = false)
    {
        if (isActiveAndEnabled)
        {
            StartCoroutine(BossKiller());
        }
    }

    IEnumerator BossKiller()
    {
        Interactable = false;
        Singleton<InteractionManager>.GetInstance().ClearTarget( this);
        // Clearing isKinematic hands the object to the physics simulation, so gravity and
        // collisions move it.
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        yield return new WaitForSeconds(1.5f);
        BossAnimator.CrossFade(Animator.StringToHash("Base.Death1"), 0.1f);
        // SendMessage calls these methods by name on the ScriptEditor's object, so the method
        // names must exist there or Unity logs an error.
        Singleton<ScriptEditor>.GetInstance().SendMessage("SetShakeAmplitude", 1f);
        Singleton<ScriptEditor>.GetInstance().SendMessage("Shake", 2f);
        Singleton<ScriptEditor>.GetInstance().NextStep();
        if (InteractSound != null)
        {
            Camera.main.SendMessage("PlaySound", InteractSound.name);
        }
    }

    public override void Drop()
    {
    }

    public void Enable()
    {
        Interactable = true;
    }

    public void Disable()
    {
        Interactable = false;
    }
}
