/*
 * Base of every agent with health: the player, zombies, bystanders and barricades. Setting Health
 * raises OnHealthChanged. Agents placed in a scene Init at Start; pooled enemies are readied by the
 * respawner at each spawn. An enemy that walks into a living agent's trigger goes for it.
 */
using System;
using UnityEngine;

public class AI_Agent : MonoBehaviour
{
    public enum _AI_Type
    {
        Human_AI,
        Enemy_AI,
        Neutral_AI
    }

    public _AI_Type AIType;
    public int BaseHealth = 100;
    public GameObject root_bone;
    public AI_Agent CurrentTarget;
    public GameObject EatTarget;
    public bool ShowOnRadar = true;
    public Action OnHealthChanged;

    private int _Health;

    public int Health
    {
        get { return _Health; }
        set
        {
            _Health = value;
            if (OnHealthChanged != null)
                OnHealthChanged();
        }
    }

    private void Start()
    {
        AI_Agent_Enemy enemy = this as AI_Agent_Enemy;
        if (enemy == null || enemy.pool == null)
            Init();
    }

    private void OnEnable()
    {
        InitOnEnable();
    }

    private void OnTriggerEnter(Collider other)
    {
        TriggerEnterAction(other);
    }

    public virtual void Init()
    {
        Health = BaseHealth;
    }

    protected virtual void InitOnEnable()
    {
        CurrentTarget = null;
        EatTarget = null;
    }

    protected virtual void TriggerEnterAction(Collider other)
    {
        if (other.tag == "Enemy" && Health > 0)
        {
            AI_Agent_Enemy agent = other.GetComponentInParent<AI_Agent_Enemy>();
            if (agent != null && agent.Health > 0 && agent.CurrentTarget == null)
                agent.CurrentTarget = this;
        }
    }

    public virtual void TakeDamage(int DamageValue)
    {
        Health -= DamageValue;
    }

    public virtual void Die()
    {
        ShowOnRadar = false;
        CurrentTarget = null;
        EatTarget = null;
    }

    /// <summary>
    /// Hooked to OnHealthChanged by agents the zombies feed on: with no health left they die.
    /// </summary>
    protected void EatTrigger()
    {
        if (Health <= 0)
            Die();
    }
}
