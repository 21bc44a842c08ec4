/*
 * Moves the registered zombies. Each frame a living unit walks (crawls, slower, once it has lost a
 * leg) to the agent it goes for, else to its meal, else to the player, and goes for the player once
 * it is near. Within reach it bites once a second: the player, the agent, or the meal.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewAI : Singleton<NewAI>, IDestroyable
{
    public enum AIUnitState
    {
        Idle,
        Walk,
        Crawl,
        Eat,
        Dead
    }

    /// <summary>
    /// Per-zombie record; Speed keeps the NavMeshAgent speed read at registration, so Update can
    /// scale it for crawling and Init can restore it.
    /// </summary>
    public class AIUnit
    {
        public GameObject Object;
        public AI_Agent Agent;
        public NavMeshAgent Navigation;
        public AIUnitState State;
        public int LegsCount;
        public bool CanShootSecondLeg;
        public float Speed;
        public float LastBite;

        public AIUnit(GameObject go)
        {
            Object = go;
            Agent = go.GetComponent<AI_Agent>();
            Navigation = go.GetComponent<NavMeshAgent>();
            if (Navigation != null)
                Speed = Navigation.speed;
            Init();
        }

        /// <summary>
        /// Readies a unit for reuse: two legs, bite timer and meal cleared, navigation re-enabled
        /// at the registered speed; only Enemy_AI units start walking, others stay Idle.
        /// </summary>
        public void Init()
        {
            State = Agent.AIType == AI_Agent._AI_Type.Enemy_AI ? AIUnitState.Walk : AIUnitState.Idle;
            LegsCount = 2;
            CanShootSecondLeg = Utils.RandomRange(0, 1) == 1;
            // With LastBite 0 a unit that reaches bite range after the first second bites at once,
            // e.g. at Time.time 5, 5 - 0 is not under 1.
            LastBite = 0;
            Agent.EatTarget = null;
            if (Navigation != null)
            {
                Navigation.enabled = true;
                Navigation.speed = Speed;
            }
        }

        public void SetEat()
        {
            State = AIUnitState.Eat;
        }
    }

    public float NoticeDistance = 10f;
    public float BiteDistance = 1.5f;
    public float CrawlSpeed = 0.3f;
    public int BiteDamage = 5;

    public List<AIUnit> AIUnits = new List<AIUnit>();

    /// <summary>
    /// The returned index is the new last entry, e.g. 3 when three units were already registered.
    /// </summary>
    public int RegisterEnemyUnit(GameObject go)
    {
        AIUnits.Add(new AIUnit(go));
        return AIUnits.Count - 1;
    }

    public void RegisterNeutralUnit(GameObject go)
    {
        AIUnits.Add(new AIUnit(go));
    }

    private void Update()
    {
        // No unit moves until a main camera carrying Agent_Human exists.
        Agent_Human player = Camera.main != null ? Camera.main.GetComponent<Agent_Human>() : null;
        if (player == null)
            return;

        foreach (AIUnit unit in AIUnits)
        {
            if (unit.Object == null || !unit.Object.activeInHierarchy || unit.Agent.AIType != AI_Agent._AI_Type.Enemy_AI)
                continue;

            Vector3 position = unit.Object.transform.position;
            if (unit.Agent.Health <= 0)
            {
                // Aiming at its own position halts a dead unit where it fell.
                unit.State = AIUnitState.Dead;
                unit.Navigation.destination = position;
                continue;
            }

            AI_Agent target = unit.Agent.CurrentTarget;
            // A dead target is dropped, which lets the unit notice the player again just below.
            if (target != null && target.Health <= 0)
                target = unit.Agent.CurrentTarget = null;

            // Noticing the player cancels any meal; the distance ignores height through Flat, so a
            // player 5 m above but 4 m away counts as 4 m.
            if (target == null && player.Health > 0 && Vector3.Distance(position, Flat(player.transform.position, position)) < NoticeDistance)
            {
                target = unit.Agent.CurrentTarget = player;
                unit.Agent.EatTarget = null;
            }

            GameObject meal = unit.Agent.EatTarget;
            // Goal order is current target, then meal, then the player, even when the player is
            // beyond notice range.
            Vector3 goal = target != null ? target.transform.position : meal != null ? meal.transform.position : player.transform.position;
            goal = Flat(goal, position);

            // A lost leg means Crawl even over a meal, and crawling runs at Speed times
            // CrawlSpeed, e.g. 3.5 × 0.3 = 1.05.
            unit.State = unit.LegsCount < 2 ? AIUnitState.Crawl : meal != null ? AIUnitState.Eat : AIUnitState.Walk;
            unit.Navigation.speed = unit.State == AIUnitState.Crawl ? unit.Speed * CrawlSpeed : unit.Speed;

            if (Vector3.Distance(position, goal) > BiteDistance)
            {
                unit.Navigation.destination = goal;
                continue;
            }

            unit.Navigation.destination = position;
            // At most one bite a second: after a bite at 10.0 s the next comes at 11.0 s.
            if (Time.time - unit.LastBite < 1f)
                continue;
            unit.LastBite = Time.time;

            // Only the player takes Bite; another agent takes TakeDamage, and a meal is hurt
            // through its parent AI_Agent only while that agent lives, so with no target and no
            // meal the unit walks to the player but bites nothing.
            if (target == player)
                player.Bite(BiteDamage);
            else if (target != null)
                target.TakeDamage(BiteDamage);
            else if (meal != null && meal.GetComponentInParent<AI_Agent>().Health > 0)
                meal.GetComponentInParent<AI_Agent>().TakeDamage(BiteDamage);
        }
    }

    /// <summary>
    /// The point at the height of the unit, so that units walk on their own ground.
    /// </summary>
    private static Vector3 Flat(Vector3 point, Vector3 unit)
    {
        return new Vector3(point.x, unit.y, point.z);
    }
}
