// Stand-in for Unity's Resources: assets the host adds under paths, and files under Resources/ beside the program as TextAssets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();
        static readonly Dictionary<string, TextAsset> files = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);

        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>A new prefab GameObject named by the last part of path: in no scene, no life-cycle messages.</summary>
        public static GameObject CreateAsset(string path)
        {
            var go = new GameObject(Path.GetFileName(path));
            go.isAsset = true;
            AddAsset(path, go);
            return go;
        }

        /// <summary>Registers any asset under path; an unnamed one takes the last part of path as its name.</summary>
        public static void AddAsset(string path, Object asset)
        {
            if (string.IsNullOrEmpty(asset.name)) asset.name = Path.GetFileName(path);
            assets.Add(new KeyValuePair<string, Object>(path.Trim('/'), asset));
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = path.Trim('/');
            return Find(path, systemTypeInstance, (p, q) => string.Equals(p, q, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        /// <summary>Everything at path or in the folder path and its subfolders.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = path.Trim('/');
            return Find(path, systemTypeInstance, (p, q) => q == "" || string.Equals(p, q, StringComparison.OrdinalIgnoreCase)
                || p.StartsWith(q + "/", StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        static IEnumerable<Object> Find(string path, Type type, Func<string, string, bool> match)
        {
            foreach (var a in assets.Where(a => !a.Value.destroyed && match(a.Key, path)))
            {
                Object o = a.Value;
                if (!type.IsInstanceOfType(o) && o is GameObject g && typeof(Component).IsAssignableFrom(type)) o = g.GetComponent(type);
                if (o != null && type.IsInstanceOfType(o)) yield return o;
            }
            if (!type.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(Folder)) yield break;
            foreach (string f in Directory.GetFiles(Folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string rel = Path.GetRelativePath(Folder, f).Replace('\\', '/');
                string key = Path.ChangeExtension(rel, null);
                if (!match(key, path)) continue;
                if (!files.TryGetValue(key, out TextAsset t))
                    files[key] = t = new TextAsset(File.ReadAllBytes(f), Path.GetFileNameWithoutExtension(f));
                yield return t;
            }
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }

        /// <summary>Added assets (and the parts of prefabs) and every live object, inactive ones too.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Life.AllObjects(true).Concat(assets.Select(a => a.Value)).Where(o => !o.destroyed && type.IsInstanceOfType(o))
                .Distinct().ToArray();
        }
    }
}
