// Stand-in for Unity's object registry and script life cycle: Awake, OnEnable/OnDisable, OnDestroy, deferred wake-up of built objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Life
    {
        /// <summary>Every live GameObject (scene objects and assets) in creation order.</summary>
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        /// <summary>Every live MonoBehaviour in creation order.</summary>
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static readonly List<Object> loose = new List<Object>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
        static List<Component> deferred;

        internal static IEnumerable<GameObject> SceneObjects() { return Objects.Where(g => !g.IsAsset).ToList(); }

        /// <summary>Live objects with their components and loose objects; assets and inactive ones only when asked.</summary>
        internal static IEnumerable<Object> AllObjects(bool all)
        {
            var list = new List<Object>();
            foreach (GameObject g in Objects.ToList())
            {
                if (!all && (g.IsAsset || !g.activeInHierarchy)) continue;
                list.Add(g);
                list.AddRange(g.components);
            }
            list.AddRange(loose.Where(o => !o.destroyed));
            return list;
        }

        internal static void AddLoose(Object o) { loose.Add(o); }

        internal static void Register(GameObject go, Type transformType)
        {
            Objects.Add(go);
            AddComponent(go, transformType);
        }

        /// <summary>Creates and attaches a component (a Transform type replaces the Transform); wakes it unless a builder runs or it is an asset's.</summary>
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.transformRef != null && go.transformRef.GetType() == type) return go.transformRef;
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            if (c is Transform t2)
            {
                if (go.transformRef != null)
                {
                    t2.TakeOver(go.transformRef);
                    go.components[0] = t2;
                    go.transformRef.destroyed = true;
                }
                else go.components.Add(t2);
                go.transformRef = t2;
                return c;
            }
            go.components.Add(c);
            if (c is MonoBehaviour m) Behaviours.Add(m);
            if (deferred != null) deferred.Add(c);
            else if (!go.IsAsset) Wake(c);
            return c;
        }

        /// <summary>Runs a scene builder or a clone's making with wake-ups held back, then wakes what it made in order.</summary>
        internal static void Build(Action builder)
        {
            List<Component> outer = deferred;
            deferred = new List<Component>();
            List<Component> made;
            try { builder(); }
            finally
            {
                made = deferred;
                deferred = outer;
            }
            foreach (Component c in made)
                if (outer != null) outer.Add(c);
                else if (!c.destroyed && !c.owner.IsAsset) Wake(c);
        }

        /// <summary>Awake once its object is active, then OnEnable when enabled.</summary>
        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour m) || m.awoken || !c.owner.activeInHierarchy) return;
            m.awoken = true;
            Messages.Call(m, "Awake", null, false);
            if (m.enabled && !m.destroyed && m.owner.activeInHierarchy) Messages.Call(m, "OnEnable", null, false);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour m) || !m.awoken || m.destroyed) return;
            Messages.Call(m, m.enabled ? "OnEnable" : "OnDisable", null, false);
        }

        /// <summary>After activation or parenting changed: wakes or enables what became active, disables what became inactive.</summary>
        internal static void HierarchyChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was != now && !go.IsAsset) Propagate(go, now, true);
        }

        static void Propagate(GameObject g, bool now, bool top)
        {
            if (!top && !g.activeSelf) return;
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (m.destroyed) continue;
                if (!now) Coroutines.StopAll(m);
                if (now && !m.awoken)
                {
                    if (deferred != null) deferred.Add(m);
                    else Wake(m);
                }
                else if (m.awoken && m.enabled) Messages.Call(m, now ? "OnEnable" : "OnDisable", null, false);
            }
            foreach (Transform child in g.transform.children.ToList()) Propagate(child.gameObject, now, false);
        }

        internal static void QueueDestroy(Object o, float t)
        {
            if (t <= 0f) toDestroy.Add(o);
            else timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, o));
        }

        /// <summary>The end of a frame: destroys what is due.</summary>
        internal static void DestroyPending()
        {
            foreach (var p in timedDestroy.Where(p => p.Key <= Time.time).ToList())
            {
                timedDestroy.Remove(p);
                toDestroy.Add(p.Value);
            }
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (GameObject g in go.Subtree(true).Reverse().ToList())
                    foreach (Component c in g.components.ToList()) DestroyComponent(c);
                foreach (GameObject g in go.Subtree(true).ToList())
                {
                    g.destroyed = true;
                    Objects.Remove(g);
                }
                if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.owner.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour m)
            {
                Coroutines.StopAll(m);
                Coroutines.CancelInvoke(m);
                if (m.awoken && m.enabled && m.owner.activeInHierarchy) Messages.Call(m, "OnDisable", null, false);
                if (m.awoken) Messages.Call(m, "OnDestroy", null, false);
                Behaviours.Remove(m);
            }
            c.destroyed = true;
        }
    }
}
