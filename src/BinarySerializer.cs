/*
 * DeserializeResources loads a TextAsset by its resource path and passes it to DeserializeAsset.
 * DeserializeAsset returns null for a missing asset. Otherwise it takes the JSON from the asset's
 * text or, when compressed, GZip-decompresses the asset's bytes as UTF-8, and then deserializes it
 * with Json.NET.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Reads objects stored as JSON with their type name; compressed data is GZip.
/// </summary>
public static class BinarySerializer
{
    /// <summary>
    /// TypeNameHandling.Auto reads "$type" entries, so the result can be the concrete type that was
    /// written.
    /// </summary>
    private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

    public static object DeserializeResources(string name, bool compressed)
    {
        return DeserializeAsset(Resources.Load<TextAsset>(name), compressed);
    }

    public static object DeserializeAsset(TextAsset asset, bool compressed)
    {
        if (asset == null)
            return null;
        string json = asset.text;
        if (compressed)
        {
            using (GZipStream zip = new GZipStream(new MemoryStream(asset.bytes), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
                json = reader.ReadToEnd();
        }
        return JsonConvert.DeserializeObject(json, JsonSettings);
    }
}
