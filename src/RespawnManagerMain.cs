/*
 * Spawns zombies from one pool per prefab under "Zombies" (the prefab's name holds its type). While
 * spawning it fills a free spawn point of the scene every few seconds, a mob at a time while Mob is
 * on, and faster in the arena. Despawned enemies go back to their pools.
 */
using System.Collections.Generic;
using Smooth.Pools;
using UnityEngine;

public class RespawnManagerMain : Singleton<RespawnManagerMain>, IRespawner, IDestroyable
{
    public float SpawnInterval = 8f;
    public float ArenaInterval = 3f;
    public int MobSize = 4;

    public bool Mob { get; set; }

    private bool Spawning;
    private bool Arena;
    private float NextSpawn;
    private Dictionary<string, Pool<GameObject>> ZombiePools;
    private List<AI_Agent_Enemy> Active = new List<AI_Agent_Enemy>();

    private Dictionary<string, Pool<GameObject>> GetPools()
    {
        if (ZombiePools == null)
        {
            ZombiePools = new Dictionary<string, Pool<GameObject>>();
            foreach (GameObject prefab in Resources.LoadAll<GameObject>("Zombies"))
            {
                GameObject source = prefab;
                Pool<GameObject> pool = null;
                pool = new Pool<GameObject>(() => CreateEnemy(source, pool), go => go.SetActive(false));
                ZombiePools[prefab.name] = pool;
            }
        }
        return ZombiePools;
    }

    /// <summary>
    /// The clone is made inactive, so that its body parts are readied before they are first
    /// enabled (enabling restores the scale they cache). Each is numbered, to be told apart.
    /// </summary>
    private GameObject CreateEnemy(GameObject prefab, Pool<GameObject> pool)
    {
        prefab.SetActive(false);
        GameObject go = Instantiate(prefab);
        prefab.SetActive(true);

        go.transform.SetParent(transform);
        go.name = prefab.name + transform.childCount;
        go.GetComponent<AI_Agent_Enemy>().pool = pool;
        foreach (Zombie_Damager damager in go.GetComponentsInChildren<Zombie_Damager>(true))
            damager.Init();
        return go;
    }

    /// <summary>
    /// A pool whose prefab name holds the type; any pool for an empty type.
    /// </summary>
    private Pool<GameObject> GetPool(string type)
    {
        List<Pool<GameObject>> pools = new List<Pool<GameObject>>();
        foreach (KeyValuePair<string, Pool<GameObject>> pool in GetPools())
            if (pool.Key.Contains(type))
                pools.Add(pool.Value);
        return pools.Count == 0 ? null : pools[Utils.RandomRange(0, pools.Count - 1)];
    }

    private void SpawnFrom(Pool<GameObject> pool, SpawnPoint point, Vector3 position)
    {
        GameObject go = pool.Borrow();
        go.transform.position = position;
        go.transform.rotation = point.transform.rotation;
        go.SetActive(true);

        AI_Agent_Enemy enemy = go.GetComponent<AI_Agent_Enemy>();
        enemy.point = point;
        point.Spawned.Add(enemy);
        Active.Add(enemy);
        enemy.Init();
    }

    public void Spawn(SpawnPoint point, string type)
    {
        Pool<GameObject> pool = GetPool(type);
        if (pool != null)
            SpawnFrom(pool, point, point.transform.position);
    }

    public void SpawnMob(SpawnPoint point)
    {
        for (int i = 0; i < MobSize; i++)
        {
            Pool<GameObject> pool = GetPool(string.Empty);
            if (pool != null)
                SpawnFrom(pool, point, point.transform.position + new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f)));
        }
    }

    public void StartSpawn()
    {
        Spawning = true;
        NextSpawn = Time.time;
    }

    public void StopSpawn()
    {
        Spawning = false;
    }

    public void ArenaOn()
    {
        Arena = true;
    }

    public void ArenaOff()
    {
        Arena = false;
    }

    public void Despawn(AI_Agent_Enemy enemy)
    {
        Active.Remove(enemy);
        if (enemy.point != null)
            enemy.point.Spawned.Remove(enemy);
        enemy.point = null;

        if (enemy.pool != null)
            enemy.pool.Release(enemy.gameObject);
        else
            enemy.gameObject.SetActive(false);
    }

    public void DespawnAll()
    {
        foreach (AI_Agent_Enemy enemy in Active.ToArray())
            Despawn(enemy);
    }

    private void Update()
    {
        if (!Spawning || Time.time < NextSpawn)
            return;
        NextSpawn = Time.time + (Arena ? ArenaInterval : SpawnInterval);

        List<SpawnPoint> points = new List<SpawnPoint>(FindObjectsOfType<SpawnPoint>()).FindAll(p => p.Spawned.Count == 0);
        if (points.Count == 0)
            return;

        SpawnPoint point = points[Utils.RandomRange(0, points.Count - 1)];
        if (Mob)
            SpawnMob(point);
        else
            Spawn(point, string.Empty);
    }
}
