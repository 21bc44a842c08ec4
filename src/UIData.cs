/*
 * Drives the in-game player display. Awake records the starting level, applies the saved volumes,
 * fire button and radar settings to the scene, and subscribes to XP, level and UI-update events.
 * UpdateUI runs on PlayerBinaryDataManager.UpdateUI and refreshes the health colour and text and
 * the medkit and grenade counts from Player. OnDestroy removes the subscriptions.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class UIData : MonoBehaviour {
    [Header("Player")]
    public SVGImage HealthIcon;
    public TextMeshProUGUI Health;
    public TextMeshProUGUI Medkit;
    public TextMeshProUGUI Grenades;
    public Slider XPSlider;
    public TextMeshProUGUI Level;
    private int StartLevel;

    [Header("Weapon")]
    public TextMeshProUGUI ClipSize;
    public TextMeshProUGUI Ammo;
    public Slider Clip;
    public GameObject FireButton_Right;

    private AudioMixer Mixer;

    public Agent_Human Player;

    private void Awake()
    {
        StartLevel = Singleton<StatisticsManager>.GetInstance().
            GetLevelByXP(PlayerBinaryDataManager.PlayerData.XP);

        var mixers = new List<AudioMixerGroup>();
        mixers.AddRange(Resources.FindObjectsOfTypeAll<AudioMixerGroup>());
        Mixer = mixers.Find(query => query.name == "Master").audioMixer;

        UpdateLevel();
        UpdateXP();
        
        Singleton<StatisticsManager>.GetInstance().OnXPChanged += UpdateXP;
        Singleton<StatisticsManager>.GetInstance().OnPlayerLevelChanged += UpdateLevel;

        PlayerBinaryDataManager.UpdateUI += UpdateUI;

        // Saved volumes are pushed to the mixer when the scene starts, using the same exposed
        // parameters that Settings changes.
        Mixer.SetFloat("Sounds", PlayerBinaryDataManager.SettingsData.SoundLevel);
        Mixer.SetFloat("Music", PlayerBinaryDataManager.SettingsData.MusicLevel);

        FireButton_Right.SetActive(!PlayerBinaryDataManager.SettingsData.AutoFire);
        // FindGameObjectWithTag finds only active objects, so the radar camera must be active when
        // this runs.
        GameObject.FindGameObjectWithTag("RadarCamera").SetActive(PlayerBinaryDataManager.SettingsData.Radar);
    }

    private void OnDestroy()
    {
        // Unsubscribing stops the events from calling into a destroyed component.
        // StatisticsManager is checked for null first, so teardown still works when it is already
        // gone.
        PlayerBinaryDataManager.UpdateUI -= UpdateUI;
        if (Singleton<StatisticsManager>.GetInstance() != null)
        {
            Singleton<StatisticsManager>.GetInstance().OnXPChanged -= UpdateXP;
            Singleton<StatisticsManager>.GetInstance().OnPlayerLevelChanged -= UpdateLevel;
        }
    }

    void UpdateUI()
    {
        if (Player == null) return;

        if (Health != null && HealthIcon != null)
        {
            // Only the green channel changes, scaled by the result of Utils.Map for health between
            // 25 and 60. Red, blue and alpha stay fixed, so a multiplier of 0 gives red-orange and
            // 1 gives yellow.
            float healthMultiplier = Utils.Map(Player.Health, 25, 60, 0, 1);
            
            Health.color = new Color(
                250f / 255, healthMultiplier * 220 / 255, 20f / 255, 191f / 255);

            HealthIcon.color = Health.color;

            Health.text = Player.Health.ToString();
        }

        if (Medkit != null && Player.Medkit != null)
        {
            // An empty medkit slot shows +1 instead of 0; grenades below work the same way.
            Medkit.text = (Player.Medkit.Ammo == 0 ? "+1" : Player.Medkit.Ammo.ToString());
        }

        if (Grenades != null && Player.Grenade != null)
        {
            Grenades.text = (Player.Grenade.Ammo == 0 ? "+1" : Player.Grenade.Ammo.ToString());
        }
    }

    void UpdateXP()
    {
        int level = Singleton<StatisticsManager>.GetInstance().GetLevelByXP(Singleton<StatisticsManager>.GetInstance().XP);
        XPSlider.value = Mathf.InverseLerp(Singleton<StatisticsManager>.GetInstance().GetLevelValue(level), Singleton<StatisticsManager>.GetInstance().GetLevelValue(level + 1), Singleton<StatisticsManager>.GetInstance().XP);
    }
	
    void UpdateLevel()
    {
        Level.text = Singleton<StatisticsManager>.GetInstance().PlayerLevel.ToString();
    }
}
