// Stand-in for Unity's Instantiate: copies objects as its serializer does (hierarchy, components, fields; inner references remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = null;
            Life.Build(() =>
            {
                copy = MakeHierarchy(source, map);
                copy.name = source.name + "(Clone)";
                copy.isAsset = false;
                copy.sceneRef = SceneManagement.SceneManager.GetActiveScene();
                foreach (var p in map.Where(p => p.Key is Component).ToList()) CopyFields(p.Key, p.Value, map);
            });
            return map[original];
        }

        static GameObject MakeHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType());
            map[source] = go;
            map[source.transform] = go.transform;
            go.tag = source.tag;
            go.layer = source.layer;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1)) map[c] = Life.AddComponent(go, c.GetType());
            foreach (Transform child in source.transform.children)
                MakeHierarchy(child.gameObject, map).transform.SetParent(go.transform, false);
            go.SetActive(source.activeSelf);
            return go;
        }

        /// <summary>A copy of an asset that is not a GameObject: its fields, with new collections.</summary>
        static Object CloneAsset(Object original)
        {
            Type type = original.GetType();
            Object copy = (Object)(type.GetConstructor(Flags & ~BindingFlags.DeclaredOnly, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type));
            for (Type t = original.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    object v = f.GetValue(original);
                    // Only list and array fields get new instances here; other fields, nested
                    // serializable class objects among them, are shared with the original. Unity
                    // copies those nested objects.
                    f.SetValue(copy, v is IList list && Serializable(f.FieldType) ? Copy(list, f.FieldType, null, 0) : v);
                }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>Copies the fields Unity's serializer would carry; the engine's own bookkeeping and the hierarchy are left alone.</summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (t == typeof(MonoBehaviour) || t == typeof(Transform) || f.IsInitOnly || !Carried(f)) continue;
                    f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, 0));
                }
        }

        static bool Carried(FieldInfo f)
        {
            return (f.Attributes & FieldAttributes.NotSerialized) == 0 && Serializable(f.FieldType);
        }

        static bool Serializable(Type t)
        {
            // Any struct counts as carried here, while Unity serializes only its own value types
            // and custom structs marked Serializable.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType) return true;
            if (t == typeof(object) || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        static object Copy(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            // A null list, array or serializable class field stays null in this copy. Unity's copy
            // gives an empty list or array, or a new instance of the class.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map != null && map.TryGetValue(o, out Object c) ? c : o;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), t.GetElementType(), map, depth), i);
                return n;
            }
            if (v is IList list)
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in list) n.Add(Copy(e, t.GetGenericArguments()[0], map, depth));
                return n;
            }
            if (depth > 7 || t.Namespace == "UnityEngine" && t.IsValueType) return v;
            object copy = t.IsValueType ? v : RuntimeHelpers.GetUninitializedObject(t);
            if (!t.IsValueType && t.GetConstructor(Type.EmptyTypes) != null) copy = Activator.CreateInstance(t);
            for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(Flags))
                    if (Carried(f)) f.SetValue(copy, Copy(f.GetValue(v), f.FieldType, map, depth + 1));
            return copy;
        }
    }
}
