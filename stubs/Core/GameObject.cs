// Stand-in for Unity's GameObject: components, activation, tags, scene membership and search.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal Scene sceneRef;
        internal bool isAsset;
        bool active = true;

        public GameObject(string name) : this(name, typeof(Transform)) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneRef = SceneManager.GetActiveScene();
            Type t = components.FirstOrDefault(c => typeof(Transform).IsAssignableFrom(c)) ?? typeof(Transform);
            Life.Register(this, t);
            foreach (Type c in components)
                if (!typeof(Transform).IsAssignableFrom(c)) AddComponent(c);
        }

        public Transform transform { get { return transformRef; } }
        /// <summary>
        /// Any string is taken as a tag here, while Unity rejects setting a tag that is not defined
        /// in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transformRef.parentRef == null || transformRef.parentRef.gameObject.activeInHierarchy); }
        }
        public Scene scene
        {
            get { GameObject root = transformRef.root.gameObject; return root.isAsset ? default(Scene) : root.sceneRef; }
        }
        internal bool IsAsset { get { return transformRef.root.gameObject.isAsset; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Life.HierarchyChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Life.AddComponent(this, componentType); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Subtree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>(bool includeInactive = false) { return GetComponentsInParent<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return Ancestors(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        /// <summary>This object and its descendants, depth first; inactive ones only when asked.</summary>
        internal IEnumerable<GameObject> Subtree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transformRef.children.ToArray())
                foreach (GameObject g in child.gameObject.Subtree(includeInactive)) yield return g;
        }

        IEnumerable<GameObject> Ancestors(bool includeInactive)
        {
            for (Transform t = transformRef; t != null; t = t.parentRef)
                if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Messages.Send(new[] { this }, methodName, value, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            Messages.Send(Subtree(false).ToArray(), methodName, parameter, options);
        }

        /// <summary>The first active scene object of that name; a name with '/' is a path from a root.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in Life.SceneObjects().Where(g => g.activeInHierarchy && g.name == parts[parts.Length - 1]))
            {
                Transform t = g.transformRef;
                int i = parts.Length - 2;
                while (i >= 0 && t.parentRef != null && t.parentRef.name == parts[i]) { t = t.parentRef; i--; }
                if (i < 0 && (!name.StartsWith("/") || t.parentRef == null)) return g;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that is not defined gives an empty array here (and null from
        /// FindGameObjectWithTag), while Unity throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Life.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }
}
