// Stand-in for Unity's PlayerPrefs: typed key/values kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps only int and string values; Unity's SetFloat, GetFloat, HasKey, DeleteKey and
    /// DeleteAll have no counterpart here.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JValue> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JValue> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, JValue>();
                if (File.Exists(FilePath))
                    foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                        if (p.Value is JValue v) values[p.Name] = v;
                return values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = new JValue(value); }
        public static void SetString(string key, string value) { Values[key] = new JValue(value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out JValue v) && v.Type == JTokenType.Integer ? v.Value<int>() : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out JValue v) && v.Type == JTokenType.String ? v.Value<string>() : defaultValue;
        }

        public static void Save()
        {
            var o = new JObject();
            foreach (var p in Values) o[p.Key] = p.Value;
            File.WriteAllText(FilePath, o.ToString(Formatting.Indented));
        }
    }
}
