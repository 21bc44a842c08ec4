/*
 * One pool per effect prefab under "Effects", named after it. Effects outlive scene loads, as the
 * effect manager does; an effect taken back is unparented and hidden.
 */
using System.Collections.Generic;
using Smooth.Pools;
using UnityEngine;

namespace Pools
{
    public static class Effects
    {
        /// <summary>
        /// Built when Effects is first used, with one pool for every prefab found under "Effects"
        /// at that time.
        /// </summary>
        public static readonly EffectPool[] EffectPools = LoadPools();

        private static EffectPool[] LoadPools()
        {
            List<EffectPool> pools = new List<EffectPool>();
            foreach (GameObject prefab in Resources.LoadAll<GameObject>("Effects"))
                pools.Add(new EffectPool(prefab));
            return pools.ToArray();
        }

        public class EffectPool : Pool<GameObject>
        {
            /// <summary>
            /// The number of effects ForcePrewarm makes sure exist.
            /// </summary>
            private const int Prewarm = 3;

            public string name;
            private List<GameObject> Created;

            public EffectPool(GameObject prefab) : this(prefab, new List<GameObject>())
            {
            }

            /// <summary>
            /// The public constructor makes the list, so the Create lambda and the Created field
            /// share it, and every effect the pool makes is recorded for ForcePrewarm.
            /// </summary>
            private EffectPool(GameObject prefab, List<GameObject> created)
                : base(() => Create(prefab, created), TakeBack)
            {
                name = prefab.name;
                Created = created;
            }

            private static GameObject Create(GameObject prefab, List<GameObject> created)
            {
                GameObject effect = Object.Instantiate(prefab);
                effect.name = prefab.name;
                // A new effect starts hidden, unparented and kept across scene loads, the same
                // state as an effect that has been given back.
                TakeBack(effect);
                created.Add(effect);
                return effect;
            }

            private static void TakeBack(GameObject effect)
            {
                effect.transform.SetParent(null);
                effect.SetActive(false);
                Object.DontDestroyOnLoad(effect);
            }

            /// <summary>
            /// Takes back every effect still shown and makes sure a few are ready.
            /// </summary>
            public void ForcePrewarm()
            {
                // Removes effects destroyed elsewhere, which compare equal to null in Unity,
                // before the loop touches them.
                Created.RemoveAll(effect => effect == null);
                foreach (GameObject effect in Created)
                    if (effect.activeSelf)
                        Release(effect);

                // All three are borrowed before any is given back, so three separate effects must
                // be made or reused, and then all three return to the pool.
                List<GameObject> ready = new List<GameObject>();
                for (int i = 0; i < Prewarm; i++)
                    ready.Add(Borrow());
                foreach (GameObject effect in ready)
                    Release(effect);
            }
        }
    }
}
