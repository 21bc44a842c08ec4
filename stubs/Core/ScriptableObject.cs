// Stand-in for Unity's ScriptableObject: a data object outside scenes (Awake and OnEnable when created).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject() { Life.AddLoose(this); }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.Call(o, "Awake", null, false);
            Messages.Call(o, "OnEnable", null, false);
            return o;
        }
    }
}
