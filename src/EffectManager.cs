/*
 * Spawns pooled effects at surface hit points and returns them to their pool after a delay. Every
 * overload funnels into the pool-based InstantiateEffect. It borrows an object from a pool found
 * by name in Pools.Effects.EffectPools, places and faces it, and starts PutBack.
 */
using System.Linq;
using UnityEngine;
using System.Collections;

public class EffectManager : Singleton<EffectManager>
{
    const string DEBUG_HEADER = "EffectManager ";

    void Start()
    {
        PrewarmEffects();
    }

    public void PrewarmEffects()
    {
        for (int i = 0; i < Pools.Effects.EffectPools.Length; i++)
        {
            Pools.Effects.EffectPools[i].ForcePrewarm();
        }
    }

    IEnumerator PutBack(GameObject Effect, Smooth.Pools.Pool<GameObject> pool, float RecycleTime)
    {
        yield return new WaitForSeconds(RecycleTime);
        // After the delay one more frame passes, and an effect destroyed in the meantime is not
        // released.
        yield return null;
        if (Effect != null)
        {
            pool.Release(Effect);
        }
    }

    public void PutAllBack()
    {
        this.StopAllCoroutines();
        PrewarmEffects();
    }

    public void InstantiateEffect(PhysicMaterial surface, Vector3 position, Vector3 normal, Transform parent = null)
    {
        if (surface == null)
        {
            return;
        }
        InstantiateEffect(GetPool(surface.name), position, normal, parent, 3.0f);
    }

    public void InstantiateEffect(string surface, Vector3 position, Vector3 normal, Transform parent = null)
    {
        // An empty name is rejected because GetPool's Contains check would match the first pool
        // for it.
        if (surface.Length == 0)
        {
            return;
        }
        InstantiateEffect(GetPool(surface), position, normal, parent, 3.0f);
    }

    public void InstantiateEffect(PhysicMaterial surface, Vector3 position, Vector3 normal, Transform parent, float RecycleTime)
    {
        if (surface == null)
        {
            return;
        }
        InstantiateEffect(GetPool(surface.name), position, normal, parent, RecycleTime);
    }

    public void InstantiateEffect(Smooth.Pools.Pool<GameObject> pool, Vector3 position, Vector3 normal, Transform parent, float RecycleTime = 3.0f)
    {
        if (pool == null)
        {
            return;
        }
        GameObject entity = pool.Borrow();
        entity.transform.position = position;
        entity.transform.LookAt(normal + position, Vector3.up);
        entity.transform.SetParent(parent);
        entity.SetActive(true);
        // StartCoroutine cannot run on an inactive or disabled component, so the release is
        // scheduled only while this one is active.
        if (this.isActiveAndEnabled)
        {
            StartCoroutine(PutBack(entity, pool, RecycleTime));
        }
    }
    private Smooth.Pools.Pool<GameObject> GetPool(string EffectName)
    {
        for (int i = 0; i < Pools.Effects.EffectPools.Length; i++)
        {
            // This is a substring match and the first matching pool wins, so Metal would pick a
            // pool named MetalHeavy if it comes before one named Metal.
            if (Pools.Effects.EffectPools[i].name.Contains(EffectName))
            {
                return Pools.Effects.EffectPools[i];
            }
        }
        return null;
    }
}
