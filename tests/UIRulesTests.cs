/*
 * Checks the in-level UI rules through the shared harness. UITests.Level starts a level, and
 * StatisticsManager figures are written directly. The results screen, the level-end window, the
 * settings rows, GraphicsOptimizer and the music source are then read back. Saved settings and
 * optimizer fields are shared between tests, so each test sets what it depends on or restores it
 * in a finally block.
 */
using System;
using System.Linq;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UIRulesTests
{
    /// <summary>
    /// Overwrites the singleton counters in place; the test deactivates and reactivates the results
    /// screen after each call so the figures are loaded again.
    /// </summary>
    static void Stats(int shots, int hits, int headShots, int legShots, int bites)
    {
        var stats = StatisticsManager.GetInstance();
        stats.Shots = shots;
        stats.Hits = hits;
        stats.HeadShots = headShots;
        stats.LegShots = legShots;
        stats.Bites = bites;
    }

    [Fact]
    public void PercentagesTruncatedAndZeroOfZeroOnBothScreens()
    {
        var ui = UITests.Level();
        var results = ui.Statistics.GetComponent<Statistic_Loader>();
        Stats(0, 0, 0, 0, 0);
        ui.Statistics.SetActive(true);
        Assert.Equal("0%", results.Accuracy.text);
        ui.Statistics.SetActive(false);
        // Percentages are taken over shots and truncated: 7 of 9 is 77.7, shown as 77%, and 2 of 9
        // head or leg shots is 22.2, shown as 22%.
        Stats(9, 7, 2, 2, 0);
        ui.Statistics.SetActive(true);
        Assert.Equal(new[] { "77%", "22%", "22%" }, new[] { results.Accuracy, results.Headshots, results.Legshots }.Select(t => t.text));

        // The aborted-level window must show the same truncated figures as the results screen.
        RuntimeUIManager.GetInstance().LevelAborted();
        Assert.Equal(new[] { "77%", "22%", "22%" }, new[] { "AccuracyData", "HeadshotsData", "LegShotsData" }.Select(UITests.Text));
        Game.Do("click MenuButton");
        UITests.Level();
        // No hits out of no shots must read 0% on this window as well.
        Stats(0, 0, 0, 0, 0);
        RuntimeUIManager.GetInstance().LevelAborted();
        Assert.Equal("0%", UITests.Text("AccuracyData"));
        Game.Do("click MenuButton");
    }

    [Fact]
    public void SettingsRowsTakeTheirRangeBeforeTheValueAndTheListenerAfterAndHideTheUnusedControl()
    {
        // Quality 4 exceeds the slider range. Because the range is set first, the slider shows the
        // clamped value 2. Because the listener is attached afterwards, that clamp is not written
        // back, so the stored level is still 4 after five frames.
        var settings = PlayerBinaryDataManager.SettingsData;
        settings.MusicLevel = -10;
        settings.QualityLevel = 4;
        settings.Tutorial = true;
        var ui = UITests.Level();
        Game.Do("click PauseButton");
        Game.Do("click SettingsButton");
        var rows = ui.Settings.GetComponent<Settings>().RowTemplate.transform.parent.Cast<Transform>()
            .Where(r => r.gameObject.activeSelf).ToDictionary(r => r.GetComponentInChildren<TextMeshProUGUI>().text);
        var music = rows["Music volume"];
        Assert.Equal(-10f, music.GetComponentInChildren<Slider>().value);
        // Every row has both a slider and a toggle, and the unused one is deactivated, so these
        // lookups include inactive children.
        Assert.False(music.GetComponentInChildren<Toggle>(true).gameObject.activeSelf);
        Assert.True(rows["Tutorial mode"].GetComponentInChildren<Toggle>().isOn);
        Assert.False(rows["Tutorial mode"].GetComponentInChildren<Slider>(true).gameObject.activeSelf);
        Assert.Equal(2f, rows["Quality"].GetComponentInChildren<Slider>().value);
        EngineLoop.Run(5);
        Assert.Equal(4, settings.QualityLevel);
    }

    [Fact]
    public void QualityDetectionFallsToLowOrMarksLowMemoryThenTheFiveLevels()
    {
        UITests.Level();
        var optimizer = GraphicsOptimizer.GetInstance();
        int memory = optimizer.SystemMemoryRecommended;
        try
        {
            PlayerBinaryDataManager.SettingsData.QualityLevel = -1;
            // A recommendation of 512 does not exceed this machine's memory, so the low-memory
            // flag stays false.
            optimizer.SystemMemoryRecommended = 512;
            optimizer.Set();
            Assert.False(optimizer.hasLowMemory);
            // Memory and screen would allow more; the single-threaded GPU (and no video memory) force Low.
            Assert.Equal(GraphicsOptimizer.Performance.Low, optimizer.PerformanceLevel);
            Assert.Equal(0, PlayerBinaryDataManager.SettingsData.QualityLevel);
            Assert.True(optimizer.isLimitSkinnedMeshes);
            Assert.Equal(AnisotropicFiltering.Disable, QualitySettings.anisotropicFiltering);

            PlayerBinaryDataManager.SettingsData.QualityLevel = -1;
            // Four times the memory plus four exceeds the memory for any non-negative amount, so
            // the flag must be set.
            optimizer.SystemMemoryRecommended = 4 * optimizer.SystemMemory + 4;
            optimizer.Set();
            Assert.True(optimizer.hasLowMemory);
        }
        finally
        {
            // The recommendation lives on the shared optimizer, so it is restored even when an
            // assertion fails.
            optimizer.SystemMemoryRecommended = memory;
        }

        QualitySettings.antiAliasing = 4;
        // Each tuple is a level with the texture limit and skinned-mesh limit it must produce;
        // e.g. level 1 gives limit 1, while level 0 gives limit 2, limits skinned meshes and
        // disables anisotropic filtering.
        foreach (var (level, textureLimit, limitSkins) in new[] { (4, 0, false), (3, 0, false), (2, 0, false), (1, 1, false), (0, 2, true) })
        {
            PlayerBinaryDataManager.SettingsData.QualityLevel = level;
            optimizer.Set();
            Assert.Equal(level, PlayerBinaryDataManager.SettingsData.QualityLevel);
            Assert.Equal(textureLimit, QualitySettings.masterTextureLimit);
            Assert.Equal(limitSkins, optimizer.isLimitSkinnedMeshes);
            Assert.Equal(level == 0 ? AnisotropicFiltering.Disable : AnisotropicFiltering.Enable, QualitySettings.anisotropicFiltering);
            // Antialiasing is preset to 4 so level 4 is seen to keep it and level 3 to clear it.
            if (level == 4) Assert.Equal(4, QualitySettings.antiAliasing);
            if (level == 3) Assert.Equal(0, QualitySettings.antiAliasing);
        }
    }

    [Fact]
    public void WindowsStackTimeFrozenByTheFirstResumedByTheLast()
    {
        UITests.Level();
        // The abort window is the first open window, so it freezes time without pausing audio.
        RuntimeUIManager.GetInstance().LevelAborted();
        Assert.Equal(0f, Time.timeScale);
        Assert.False(AudioListener.pause);
        // A second window opens on top; closing it leaves time frozen because the abort window is
        // still open, and only leaving by MenuButton restores a time scale of 1.
        RuntimeUIManager.GetInstance().RewardedWarning("<DoubleReward>", "<DoubleRewardText>", null);
        Game.Do("click Close");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("MenuButton", Game.Do("show"));
        Game.Do("click MenuButton");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void MusicFadesInFromARandomPoint()
    {
        UITests.Level();
        var music = Game.Find("Music").GetComponent<AudioSource>();
        // Volume starts near silence and is between 0.2 and 0.5 after 1.5 seconds. It reaches full
        // volume, to one decimal place, by 4.5 seconds.
        Assert.InRange(music.volume, 0f, 0.1f);
        EngineLoop.RunSeconds(1.5f);
        Assert.InRange(music.volume, 0.2f, 0.5f);
        EngineLoop.RunSeconds(3);
        Assert.Equal(1f, music.volume, 1);
    }
}
