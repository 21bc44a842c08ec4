// Stand-in for Unity's Object: names, identity, destruction (destroyed objects equal null), cloning and search.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int instanceId;
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && (object)c.owner != null ? c.owner.objectName : objectName; }
            set { if (this is Component c && (object)c.owner != null) c.owner.objectName = value; else objectName = value; }
        }

        /// <summary>
        /// An id is handed out here on the first call, counting up from 1, whereas Unity gives each
        /// object its id when the object is made.
        /// </summary>
        public int GetInstanceID() { return instanceId != 0 ? instanceId : instanceId = ++lastId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override int GetHashCode() { return GetInstanceID(); }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Life.QueueDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.sceneRef = SceneManagement.Scene.DontDestroyOnLoad;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        /// <summary>Live objects of the scenes on active GameObjects, and loose objects (no assets).</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Life.AllObjects(false).Where(o => type.IsInstanceOfType(o)).ToArray();
        }
    }
}
