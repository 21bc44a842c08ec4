/*
 * Sets up zombie enemies: each time one is enabled it gets a random face, hair colour and blood
 * colour on its own material copies, and each Init readies physics and colliders, scales health by
 * level and registers or re-inits its NewAI unit. TakeDamage lowers Health, and CheckDie, hooked
 * to OnHealthChanged, calls Die once health reaches zero. Die runs only once per life. It leaves
 * the spawn point, turns off collisions and starts a burn-out coroutine that fades the materials,
 * hands the enemy to the Respawner and unhooks CheckDie.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Smooth.Pools;
using UnityEngine;
using UnityEngine.UI;

public class AI_Agent_Enemy : AI_Agent
{

    public PhysicMaterial FireSparks;
    public int NewAIid = -1;

    public List<Material> ZombieMaterials = new List<Material>();
    private List<Material> HairMaterials = new List<Material>();

    private List<Collider> Colliders = new List<Collider>();

    private bool DieState = false;
    public Pool<GameObject> pool;

    private Animator Animator;

    //Enemy type
    public bool isDoctor = false;
    public bool isWorker = false;
    public bool isOffice = false;
    public bool isSport = false;
    public bool isMilitary = false;
    public bool isCivillian = false;
    public bool isPolice = false;

    public SpawnPoint point;

    private Rigidbody rb;

    /// <summary>
    /// Depth-first search whose name match ignores case and accepts a part of the name, so "Hair_1"
    /// would also match a longer child name. It returns the first hit in child order, or null.
    /// </summary>
    private Transform Find(Transform root, string search)
    {
        Transform result = null;

        foreach (Transform child in root)
        {
            if (child.name.ToLower().Contains(search.ToLower()))
                return child;

            if (child.childCount > 0)
            {
                result = Find(child, search);
                if (result != null)
                    return result;
            }
        }
        return result;
    }

    /// <summary>
    /// Runs on every enable, but the material lists are filled only once. Unity's .material gives
    /// each renderer its own copy, so these edits change this enemy alone.
    /// </summary>
    protected override void InitOnEnable()
    {
        //Загрузить зомби материалы
        if (ZombieMaterials.Count <= 0)
        {
            // DieEnemy reads entries 0 and 1 directly, so this needs at least two skinned mesh
            // renderers.
            ZombieMaterials.Add(GetComponentsInChildren<SkinnedMeshRenderer>(true)[0].material);
            ZombieMaterials.Add(GetComponentsInChildren<SkinnedMeshRenderer>(true)[1].material);
        }

        //Загрузить материалы волос
        if (HairMaterials.Count <= 0 && Find(transform, "Hairs") != null)
        {
            if (transform.name.Contains("Female"))
            {
                HairMaterials.Add(Find(transform, "Hair_1").gameObject.GetComponent<MeshRenderer>().material);
                HairMaterials.Add(Find(transform, "Hair_2").gameObject.GetComponent<MeshRenderer>().material);
                HairMaterials.Add(Find(transform, "Hair_3").gameObject.GetComponent<MeshRenderer>().material);
            }

            if (Find(transform, "Sphere001") != null)
                HairMaterials.Add(Find(transform, "Sphere001").gameObject.GetComponent<MeshRenderer>().material);
        }

        // Face index 3 is never used, so draws keep repeating until they give another value.
        int id = Utils.RandomRange(0, 7);
        while (id == 3)
            id = Utils.RandomRange(0, 7);

        Vector4 BloodColor = new Vector4(
            UnityEngine.Random.Range(0f, 0.5f),
            1f,
            UnityEngine.Random.Range(0f, 1f),
            1f
        );

        // Resetting _Value to 0 undoes the burn-out from an earlier death when a pooled enemy
        // comes back.
        foreach (Material ZombieMat in ZombieMaterials)
        {
            ZombieMat.SetInt("_Value", 0);
            ZombieMat.SetInt("_Face", id);
            ZombieMat.SetVector("_BloodColor", BloodColor);
        }

        foreach (Material HairMat in HairMaterials)
        {
            HairMat.SetColor("_Color", GetHairColor());
            HairMat.SetFloat("_Value", 0f);
            HairMat.SetVector("_BloodColor", BloodColor);
        }

    }

    private static Color[] HairColors = null;

    private static Color GetHairColor()
    {
        if (HairColors == null)
        {
            // Repeated entries make some hair colours more likely than others. The table is built
            // once and shared by all enemies.
            HairColors = new Color[12]
            {
                Utils.ColorFromHex("#6C543C"),
                Utils.ColorFromHex("#6C543C"),
                Utils.ColorFromHex("#6C543C"),
                Utils.ColorFromHex("#6C543C"),
                Utils.ColorFromHex("#6C543C"),

                Utils.ColorFromHex("#503F2E"),
                Utils.ColorFromHex("#503F2E"),
                Utils.ColorFromHex("#503F2E"),

                Utils.ColorFromHex("#FFFFFF"),
                Utils.ColorFromHex("#FFFFFF"),
                Utils.ColorFromHex("#FFFFFF"),

                Utils.ColorFromHex("#E67300"),
            };
        }

        return HairColors[Utils.RandomRange(0, HairColors.Length - 1)];
    }

    public override void Init()
    {

        rb = gameObject.GetComponent<Rigidbody>();
        if (rb == null)
            rb = gameObject.AddComponent<Rigidbody>();

        // The body stays kinematic, so physics forces never move it.
        rb.isKinematic = true;

        // Colliders and the root bone are looked up only on the first Init and are reused on later
        // respawns.
        if (Colliders.Count == 0)
            Colliders.AddRange(GetComponentsInChildren<Collider>(true));

        root_bone = root_bone ?? GetComponentsInChildren<SkinnedMeshRenderer>(true)[0].rootBone.gameObject;

        if (Animator == null)
            Animator = GetComponent<Animator>();

        AIType = _AI_Type.Enemy_AI;
        gameObject.tag = "Enemy";
        GetComponent<CapsuleCollider>().enabled = true;
        CurrentTarget = null;

        // Health grows by 7 for each level index. The third level (index 2) gives 20 + 2*7 = 34.
        // If the current level is not in the list, FindIndex returns -1 and health is 13.
        Health = 20 + Singleton<Levels_Manager>.GetInstance().LevelDictionary.FindIndex(
            (Levels_Manager.Level query) => query == Singleton<Levels_Manager>.GetInstance().currentLevel) * 7;

        SetColliders(true);

        DieState = false;

        // This subscription is removed only at the end of DieEnemy.
        OnHealthChanged += CheckDie;

        // The first Init registers a new NewAI unit and keeps its id. Later Inits re-initialise
        // that same unit.
        if (NewAIid < 0)
            NewAIid = Singleton<NewAI>.GetInstance().RegisterEnemyUnit(gameObject);
        else
            Singleton<NewAI>.GetInstance().AIUnits[NewAIid].Init();
    }

    private void CheckDie()
    {
        if (Health <= 0)
            Die();
    }

    public override void TakeDamage(int DamageValue)
    {
        // A hit while the unit is crawling unlocks the achievement, even if the hit does not kill.
        if(Singleton<NewAI>.GetInstance().AIUnits[NewAIid].State == NewAI.AIUnitState.Crawl)
            Singleton<Dispather>.GetInstance().Achievements.UnlockAchievement(AchievementListZD2.achievement_stay_away);

        Health -= DamageValue;
    }

    public override void Die()
    {
        // DieState is set before anything else, so any repeated call during the same life does
        // nothing.
        if (!DieState)
        {
            DieState = true;
            Health = 0;

            if (point != null)
                point.Spawned.Remove(this);

            point = null;

            SetColliders(false);
            GetComponent<CapsuleCollider>().enabled = false;

            // An inactive enemy never starts the coroutine, so it is neither counted, despawned
            // nor unhooked from CheckDie here.
            if (isActiveAndEnabled)
                StartCoroutine(DieEnemy());
        }
    }

    IEnumerator DieEnemy()
    {
        ++Singleton<StatisticsManager>.GetInstance().Kills;

        yield return new WaitForSeconds(1f);

        float Burn = 0;

        Singleton<EffectManager>.GetInstance().InstantiateEffect(FireSparks, root_bone.transform.position, root_bone.transform.up, null);
        // Burn grows by twice the frame time, so the fade takes about half a second after the
        // one-second wait.
        while (Burn < 1f)
        {
            ZombieMaterials[0].SetFloat("_Value", Mathf.Clamp(Burn, 0f, 1f));
            ZombieMaterials[1].SetFloat("_Value", Mathf.Clamp(Burn, 0f, 1f));

            if (HairMaterials != null)
                for (int i = 0; i < HairMaterials.Count; ++i)
                    HairMaterials[i].SetFloat("_Value", Mathf.Clamp(Burn, 0f, 1f));

            yield return null;
            Burn += Time.deltaTime * 2;
        }

        Singleton<Dispather>.GetInstance().Respawner.Despawn(this);
        OnHealthChanged -= CheckDie;
    }

    private void SetColliders(bool isOn)
    {
        foreach (Collider Collider in Colliders)
            Collider.enabled = isOn;
    }

    public NewAI.AIUnit GetUnit()
    {
        return Singleton<NewAI>.GetInstance().AIUnits[NewAIid];
    }
}
