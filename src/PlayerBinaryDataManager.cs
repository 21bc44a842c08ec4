using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's saved data, kept in PlayerPrefs as JSON. It loads on first use and is saved by
/// SaveBinaryPrefs and again at quit.
/// </summary>
public static class PlayerBinaryDataManager
{
    [Serializable]
    public class PlayerInfo
    {
        public int XP;
        public int Arena;
        public string PlayerID;
    }

    [Serializable]
    public class SettingsInfo
    {
        /// <summary>
        /// -1 is Auto: the quality is detected from the hardware.
        /// </summary>
        public int QualityLevel = -1;
        public bool AA;
        public float MusicLevel;
        public float SoundLevel;
        public float SensitivityLevel = 1;
        public bool AutoFire;
        public bool Radar = true;
        public bool Tutorial = true;
    }

    /// <summary>
    /// Equipped SKUs, consumables and the attachment choices saved per weapon SKU.
    /// </summary>
    [Serializable]
    public class WeaponsInfo
    {
        public string LightWeapon = IAPid.defaultLightWeapon.ToString();
        public string HeavyWeapon = IAPid.defaultHeavyWeapon.ToString();
        public int Medkits;
        public int Grenades;
        public Dictionary<string, int> Sights = new Dictionary<string, int>();
        public Dictionary<string, bool> Silencers = new Dictionary<string, bool>();
        public Dictionary<string, bool> Lasers = new Dictionary<string, bool>();
        public Dictionary<string, bool> GrenadeLaunchers = new Dictionary<string, bool>();

        public int GetSight(string SKU) { return Get(Sights, SKU); }
        public void SetSight(string SKU, int value) { Sights[SKU] = value; }
        public bool GetSilencer(string SKU) { return Get(Silencers, SKU); }
        public void SetSilencer(string SKU, bool value) { Silencers[SKU] = value; }
        public bool GetLaser(string SKU) { return Get(Lasers, SKU); }
        public void SetLaser(string SKU, bool value) { Lasers[SKU] = value; }
        public bool GetGrenadeLaucher(string SKU) { return Get(GrenadeLaunchers, SKU); }
        public void SetGrenadeLaucher(string SKU, bool value) { GrenadeLaunchers[SKU] = value; }

        private static T Get<T>(Dictionary<string, T> values, string SKU)
        {
            T value;
            values.TryGetValue(SKU, out value);
            return value;
        }
    }

    public static PlayerInfo PlayerData;
    public static SettingsInfo SettingsData;
    public static WeaponsInfo WeaponsData;
    public static string LastLevelID;
    private static Dictionary<string, LevelData> Levels;

    /// <summary>
    /// Invoked when the player's items change; starts empty so it can be invoked with no subscriber.
    /// </summary>
    public static Action UpdateUI = delegate { };

    static PlayerBinaryDataManager()
    {
        PlayerData = Load<PlayerInfo>("PlayerData");
        SettingsData = Load<SettingsInfo>("SettingsData");
        WeaponsData = Load<WeaponsInfo>("WeaponsData");
        Levels = Load<Dictionary<string, LevelData>>("LevelsData");
        LastLevelID = PlayerPrefs.GetString("LastLevelID", string.Empty);
        Application.quitting += SaveBinaryPrefs;
    }

    private static T Load<T>(string key) where T : new()
    {
        string json = PlayerPrefs.GetString(key, string.Empty);
        return string.IsNullOrEmpty(json) ? new T() : JsonConvert.DeserializeObject<T>(json);
    }

    /// <summary>
    /// The saved data of a level, or new data whose one checkpoint (ID -1) starts it from its first
    /// entry.
    /// </summary>
    public static LevelData GetLevelData(string id)
    {
        LevelData data;
        if (!Levels.TryGetValue(id, out data))
        {
            data = new LevelData();
            data.Checkpoints.Add(new LevelData.Checkpoint());
        }
        return data;
    }

    public static void SetLevelData(string id, LevelData data)
    {
        Levels[id] = data;
        SaveBinaryPrefs();
    }

    public static void SaveBinaryPrefs()
    {
        PlayerPrefs.SetString("PlayerData", JsonConvert.SerializeObject(PlayerData));
        PlayerPrefs.SetString("SettingsData", JsonConvert.SerializeObject(SettingsData));
        PlayerPrefs.SetString("WeaponsData", JsonConvert.SerializeObject(WeaponsData));
        PlayerPrefs.SetString("LevelsData", JsonConvert.SerializeObject(Levels));
        PlayerPrefs.SetString("LastLevelID", LastLevelID ?? string.Empty);
        PlayerPrefs.Save();
    }
}
