/*
 * Generic trigger that fires its onInteract event, plays a sound through the main camera and
 * clears its prompt. It optionally advances the script when the ScriptEditor is waiting on an
 * object with this name. Interactable is left unchanged, so re-entering the trigger offers the
 * prompt again.
 */
using UnityEngine;
using JetBrains.Annotations;


public class InteractionTarget_SendMessage : InteractionTarget
{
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
        Singleton<InteractionManager>.GetInstance().SetTarget(this, TimeToFill, text, true);
    }

    public override void NotPlayer(Collider other)
    { }

    public override void Interact(bool byscript = false)
    {
        base.Interact(false);
        // The script steps only when NextScriptStep is set and the editor's InteractionTarget
        // exactly equals this GameObject's name.
        if (NextScriptStep && Singleton<ScriptEditor>.GetInstance().InteractionTarget == gameObject.name)
        {
            Singleton<ScriptEditor>.GetInstance().NextStep();
        }
        if (InteractSound != null)
        {
            Camera.main.SendMessage("PlaySound", InteractSound.name);
        }

        Singleton<InteractionManager>.GetInstance().ClearTarget( this);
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
