/*
 * Counts the run (shots, hits, kills, body part shots, bites, time) and keeps the player's saved XP
 * and level. Each kill earns KillXP. Levels run from 1 at 0 XP to MaxLevel; each group of five
 * levels has its own rank colour.
 */
using System;
using UnityEngine;

public class StatisticsManager : Singleton<StatisticsManager>
{
    public const int KillXP = 10;
    private const int MaxLevel = 25;

    public int Shots;
    public int Hits;
    public int HeadShots;
    public int LegShots;
    public int ArmShots;
    public int Bites;
    public float time;

    public event Action OnXPChanged;
    public event Action OnPlayerLevelChanged;

    private int _Kills;
    private int StartXP;
    private Material[] LevelColors;

    private void InitOnAwake()
    {
        StartXP = XP;
    }

    private void Update()
    {
        time += Time.deltaTime;
    }

    public int Kills
    {
        get { return _Kills; }
        set
        {
            XP += (value - _Kills) * KillXP;
            _Kills = value;
        }
    }

    public int XP
    {
        get { return PlayerBinaryDataManager.PlayerData.XP; }
        set
        {
            int level = PlayerLevel;
            PlayerBinaryDataManager.PlayerData.XP = value;
            PlayerBinaryDataManager.SaveBinaryPrefs();

            if (OnXPChanged != null)
                OnXPChanged();
            if (PlayerLevel != level && OnPlayerLevelChanged != null)
                OnPlayerLevelChanged();
        }
    }

    public int PlayerLevel
    {
        get { return GetLevelByXP(XP); }
    }

    /// <summary>
    /// Starts a new run: the counters and time go back to zero and the XP gained counts from now.
    /// </summary>
    public void ResetStatistics()
    {
        Shots = Hits = HeadShots = LegShots = ArmShots = Bites = _Kills = 0;
        time = 0;
        StartXP = XP;
    }

    public int GetXPGained()
    {
        return XP - StartXP;
    }

    /// <summary>
    /// The XP a level needs: 0 for level 1, then 100, 300, 600... (50 * level * (level - 1)).
    /// </summary>
    public int GetLevelValue(int level)
    {
        return 50 * level * (level - 1);
    }

    public int GetLevelByXP(int xp)
    {
        int level = 1;
        while (level < MaxLevel && GetLevelValue(level + 1) <= xp)
            level++;
        return level;
    }

    public Material GetLevelColor(int level)
    {
        if (LevelColors == null)
        {
            string[] colors = { "#CD7F32", "#C0C0C0", "#FFD700", "#50C878", "#E0115F" };
            LevelColors = new Material[colors.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                LevelColors[i] = new Material(Shader.Find("UI/Default"));
                LevelColors[i].name = "Rank" + (i + 1);
                LevelColors[i].color = Utils.ColorFromHex(colors[i]);
            }
        }
        return LevelColors[Mathf.Clamp((level - 1) / 5, 0, LevelColors.Length - 1)];
    }

    public string GetTimeAsString()
    {
        return ((int)time / 60).ToString("00") + ":" + ((int)time % 60).ToString("00");
    }
}
