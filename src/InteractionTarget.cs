/*
 * Base for objects the player uses by walking into their trigger. A player collider entering while
 * Interactable calls the subclass's isPlayer, which registers a prompt with InteractionManager,
 * and leaving the trigger clears that prompt. Subclasses finish their setup in Init, which runs
 * only once gameplay loading reports isLoaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using JetBrains.Annotations;

public abstract class InteractionTarget : MonoBehaviour
{
    public UnityEvent onInteract;
    private bool _Interactable;
    public System.Action onInteractableChanged;
    public float TimeToFill;

    public bool Interactable
    {
        get
        {
            return _Interactable;
        }
        set
        {
            _Interactable = value;
            // Turning interaction off drops any prompt this target holds. The change callback
            // fires on every assignment, even when the value is unchanged.
            if (!value)
            {
                Singleton<InteractionManager>.GetInstance().ClearTarget(this);
            }
            if (onInteractableChanged != null)
            {
                onInteractableChanged();
            }
        }
    }

    IEnumerator Start()
    {
        while(!Singleton<LoadGameplayComponent>.GetInstance().isLoaded)
        {
            yield return null;
        }
        Init();
    }

    protected abstract void Init();

    void OnTriggerEnter(Collider other)
    {
        // A player touching a target that is not interactable falls to the NotPlayer branch too.
        if (other.tag == "Player" && Interactable)
        {
            // выложить что нас трогнули
            isPlayer();
        }
        else
        {
            NotPlayer(other);
        }
    }

    public abstract void isPlayer();

    public abstract void NotPlayer(Collider other);

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            Singleton<InteractionManager>.GetInstance().ClearTarget(this);
        }
    }

    public virtual void Interact(bool byscript = false)
    {
        onInteract.Invoke();
    }

    public abstract void Drop();
}
