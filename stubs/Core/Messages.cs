// Stand-in for Unity's script messages: methods found by name through reflection, any access level, up the class hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The methods of that name with no or one parameter, most derived first.</summary>
        static MethodInfo[] Find(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                    list.AddRange(t.GetMethods(Flags).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
                return cache[(type, name)] = list.ToArray();
            }
        }

        internal static bool Has(object target, string name) { return Find(target.GetType(), name).Length > 0; }

        /// <summary>Calls the named method with the value (when it takes one); logs what it throws. Returns its result.</summary>
        internal static object Call(object target, string name, object value, bool withValue)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            if (methods.Length == 0) return null;
            MethodInfo method = methods.FirstOrDefault(m => Fits(m, value, withValue)) ?? methods[0];
            ParameterInfo[] ps = method.GetParameters();
            // A method with one parameter is still called when no value is given, getting null or
            // its type's default, while Unity reports that engine messages such as Start or Update
            // can't take parameters.
            object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static bool Fits(MethodInfo m, object value, bool withValue)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (!withValue || value == null) return ps.Length == 0;
            return ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value);
        }

        /// <summary>SendMessage/BroadcastMessage: the named method on every MonoBehaviour of the objects.</summary>
        internal static void Send(GameObject[] objects, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject g in objects)
            {
                if (!g.activeInHierarchy) continue;
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (m.destroyed || !Has(m, name)) continue;
                    received = true;
                    Call(m, name, value, true);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}
