using System;
using System.IO;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Random int from min to max, both included.
    /// </summary>
    public static int RandomRange(int min, int max)
    {
        return UnityEngine.Random.Range(min, max + 1);
    }

    /// <summary>
    /// "#RRGGBB" to an opaque Color.
    /// </summary>
    public static Color ColorFromHex(string hex)
    {
        int rgb = Convert.ToInt32(hex.TrimStart('#'), 16);
        return new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f, 1f);
    }

    /// <summary>
    /// Maps value from the in range to the out range, clamped to the out range.
    /// </summary>
    public static float Map(float value, float inMin, float inMax, float outMin, float outMax)
    {
        float t = Mathf.Clamp((value - inMin) / (inMax - inMin), 0f, 1f);
        return outMin + (outMax - outMin) * t;
    }

    /// <summary>
    /// Writes the object's JSON to "name.json" under persistentDataPath.
    /// </summary>
    public static void Save(this ScriptableObject asset)
    {
        string name = string.IsNullOrEmpty(asset.name) ? asset.GetType().Name : asset.name;
        File.WriteAllText(Path.Combine(Application.persistentDataPath, name + ".json"), JsonUtility.ToJson(asset));
    }
}
