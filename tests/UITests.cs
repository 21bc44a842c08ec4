/*
 * Drives a level through its UI the way a player would and checks what the HUD, pause, settings,
 * results and end windows show. Level is the entry point shared with the other test class. It
 * clears the static window list, returns to the menu, optionally sets XP, then starts Level1 by
 * signals and skips the dialogues. Text and Mixer read values back from on-screen text and from
 * the audio mixer, and EndWindow checks the dump returned by the show command. Tests change the
 * shared saved settings and put back the ones later tests depend on.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class UITests
{
    /// <summary>
    /// Level1 started as a player starts it (New game, Play), its opening dialogues skipped; xp is set once the menu
    /// has reconciled it with the leaderboards.
    /// </summary>
    internal static UIManager Level(int xp = -1)
    {
        // A window some test left open (its scene gone) would keep the next one from freezing time.
        var open = (System.Collections.IList)typeof(RuntimeUIManager.Window).GetField("windows", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        open?.Clear();
        Game.Menu();
        if (xp >= 0) PlayerBinaryDataManager.PlayerData.XP = xp;
        Game.Do("signal MM_NewGame");
        Game.Do("signal RTUI_StartGame");
        Game.Do("click DialogueSkip");
        // The UIManager on the object named UI gives tests direct access to the Statistics, Pause,
        // Settings, InGameUI and RadarUI panels.
        return Game.Find("UI").GetComponent<UIManager>();
    }

    /// <summary>
    /// Takes the first TextMeshProUGUI at or under the named object. Game.Find returns null for a
    /// missing name, so an unknown name fails here with a null reference rather than with an
    /// assertion.
    /// </summary>
    internal static string Text(string name)
    {
        return Game.Find(name).GetComponentInChildren<TextMeshProUGUI>().text;
    }

    /// <summary>
    /// FindObjectsOfTypeAll also finds groups that are not in a scene, and the value is the exposed
    /// mixer parameter, here a level in decibels as set from the saved settings.
    /// </summary>
    internal static float Mixer(string parameter)
    {
        float value;
        Resources.FindObjectsOfTypeAll<AudioMixerGroup>().First(g => g.name == "Master").audioMixer.GetFloat(parameter, out value);
        return value;
    }

    [Fact]
    public void U1_HudShowsHealthCountsXPAndTheSavedSettings()
    {
        var settings = PlayerBinaryDataManager.SettingsData;
        settings.AutoFire = true;
        settings.Radar = false;
        settings.MusicLevel = -7;
        settings.SoundLevel = -3;
        PlayerBinaryDataManager.WeaponsData.Medkits = 0;
        PlayerBinaryDataManager.WeaponsData.Grenades = 2;
        // Starting with 150 XP gives level 2 with the XP bar a quarter full; adding 15 kills later
        // must reach level 3 with the bar back at zero.
        Level(150);
        Assert.Equal("100", Text("Health"));
        Assert.Equal("+1", Text("Medkit"));
        Assert.Equal("2", Text("Grenade"));
        Assert.Equal("2", Text("Level"));
        Assert.Equal(0.25f, Game.Find("XPSlider").GetComponent<Slider>().value, 3);
        // Auto fire on removes the fire button and radar off removes the radar camera, so both
        // lookups return null.
        Assert.Null(Game.Find("Fire"));
        Assert.Null(Game.Find("RadarCamera"));
        Assert.Equal(-7f, Mixer("Music"));
        Assert.Equal(-3f, Mixer("Sounds"));
        // A bite of 60 takes health from 100 to 40. At 40, the text's green channel is 15/35 of
        // 220/255, about 0.370, checked to three places.
        Camera.main.GetComponent<Agent_Human>().Bite(60);
        Assert.Equal("40", Text("Health"));
        Assert.Equal(15f / 35 * 220 / 255, Game.Find("Health").GetComponent<TextMeshProUGUI>().color.g, 3);

        StatisticsManager.GetInstance().Kills += 15;
        Assert.Equal("3", Text("Level"));
        Assert.Equal(0f, Game.Find("XPSlider").GetComponent<Slider>().value, 3);
        // Settings persist between tests, so auto fire and radar are put back to the values the
        // other tests expect.
        settings.AutoFire = false;
        settings.Radar = true;
    }

    [Fact]
    public void U2_PauseResumeAndSettingsOpenAndClose()
    {
        // Pausing freezes time and hides the in-game and radar panels. Settings replace the pause
        // panel, and closing them brings it back while time stays frozen. Only Resume restores a
        // time scale of 1 and the panels.
        var ui = Level();
        Game.Do("click PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(ui.Pause.activeSelf);
        Assert.False(ui.InGameUI.activeSelf || ui.RadarUI.activeSelf);
        Game.Do("click SettingsButton");
        Assert.True(ui.Settings.activeSelf);
        Assert.False(ui.Pause.activeSelf);
        Game.Do("click SettingsClose");
        Assert.False(ui.Settings.activeSelf);
        Assert.True(ui.Pause.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Game.Do("click Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(ui.InGameUI.activeSelf && ui.RadarUI.activeSelf);
        Assert.False(ui.Pause.activeSelf);
    }

    [Fact]
    public void U3_SettingsShowARowPerEntryUnderItsHeadingAndApplyIt()
    {
        var settings = PlayerBinaryDataManager.SettingsData;
        settings.QualityLevel = 2;
        settings.AA = false;
        settings.AutoFire = false;
        settings.Radar = true;
        settings.Tutorial = true;
        var ui = Level();
        Game.Do("click PauseButton");
        Game.Do("click SettingsButton");
        // Labels come in hierarchy order, so each heading must precede its rows and Close must
        // come last.
        var labels = ui.Settings.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text);
        Assert.Equal(new[] { "Graphics", "Quality", "Antialiasing", "Audio", "Music volume", "Sound volume", "Controls",
            "Sensitivity", "Auto fire", "Game", "Radar", "Tutorial mode", "Close" }, labels);
        // Each command is a row label followed by its new value, applied at once. For example,
        // Quality 1 sets the texture limit to 1, Antialiasing on gives 4 samples, and the volumes
        // reach the mixer unchanged.
        foreach (var command in new[] { "Quality 1", "Antialiasing on", "Music volume -12", "Sound volume -5", "Sensitivity 2.5", "Auto fire on", "Radar off", "Tutorial mode off" })
        {
            Game.Do("set " + command);
        }
        Assert.Equal(1, settings.QualityLevel);
        Assert.Equal(1, QualitySettings.masterTextureLimit);
        Assert.True(settings.AA);
        Assert.Equal(4, QualitySettings.antiAliasing);
        Assert.Equal(-12f, settings.MusicLevel);
        Assert.Equal(-12f, Mixer("Music"));
        Assert.Equal(-5f, settings.SoundLevel);
        Assert.Equal(-5f, Mixer("Sounds"));
        Assert.Equal(2.5f, settings.SensitivityLevel);
        // Auto fire on hides the right-hand fire button.
        Assert.False(ui.InGameUI.GetComponent<UIData>().FireButton_Right.activeSelf);
        Assert.False(settings.Radar);
        Assert.Null(Game.Find("RadarCamera"));
        Assert.False(settings.Tutorial);
        // Values are set back for the tests that follow, since saved settings outlive the test.
        foreach (var command in new[] { "Radar on", "Auto fire off", "Tutorial mode on", "Sensitivity 1" })
        {
            Game.Do("set " + command);
        }
    }

    [Fact]
    public void U4_ResultsScreenStopsSpawningAndShowsFiguresInTurnThenStars()
    {
        // From 0 XP, 2 kills and 3 hits out of 4 shots must give 75% accuracy and 20 XP, which
        // leaves 80 XP to the next level.
        var ui = Level(0);
        var stats = StatisticsManager.GetInstance();
        stats.Kills = 2;
        stats.Shots = 4;
        stats.Hits = 3;
        stats.Bites = 3;
        // Spawning is started before the results screen opens, and opening it must stop it: no
        // enemies exist at once or after nine more seconds.
        Dispather.GetInstance().Respawner.StartSpawn();
        ui.Statistics.SetActive(true);
        var results = ui.Statistics.GetComponent<Statistic_Loader>();
        // Figures appear one at a time. The time field is hidden at first, and after a second the
        // kills show while XP is still hidden. After nine seconds every figure is filled in.
        Assert.False(results.Time.gameObject.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<AI_Agent_Enemy>());
        EngineLoop.RunSeconds(1);
        Assert.True(results.Kills.gameObject.activeSelf);
        Assert.False(results.XP.gameObject.activeSelf);
        EngineLoop.RunSeconds(8);
        Assert.Equal(new[] { "2", "4", "75%", "20" }, new[] { results.Kills, results.Shots, results.Accuracy, results.XP }.Select(t => t.text));
        Assert.True(results.YellowStar1.activeSelf && results.YellowStar2.activeSelf && results.YellowStar3.activeSelf);
        Assert.Equal("80 XP to the next level!", results.BottomText.text);
        Assert.Empty(Object.FindObjectsOfType<AI_Agent_Enemy>());
        // The three stars are also saved to Level1's data.
        Assert.Equal(3, PlayerBinaryDataManager.GetLevelData("Level1").Stars);
    }

    [Fact]
    public void U5_LevelEndWindowsForCompleteAbortAndDeath()
    {
        // Completion is sent to every receiver under the player rig, then abort is done from the
        // pause panel, then death comes from a lethal bite; each must open the same end window
        // with its own title and right-hand button.
        Level();
        Camera.main.transform.parent.BroadcastMessage("LevelComplete", SendMessageOptions.DontRequireReceiver);
        EndWindow("Level completed", "Next");
        Game.Do("click MenuButton");

        Level();
        Game.Do("click PauseButton");
        Game.Do("click Abort");
        EndWindow("Level aborted", "Replay");
        Assert.False(AudioListener.pause);
        Game.Do("click MenuButton");

        Level();
        Camera.main.GetComponent<Agent_Human>().Bite(1000);
        // Five frames let the death be handled before the window is checked.
        EngineLoop.Run(5);
        EndWindow("Game over", "Replay");
        Game.Do("click MenuButton");
        // Leaving by the menu after the death window must restore a time scale of 1.
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// Checks the text dump from show: title and right-hand button label vary, while coins read 0,
    /// the double reward is not interactable, menu and shop buttons exist, and time is frozen.
    /// </summary>
    static void EndWindow(string title, string rightButton)
    {
        string shown = Game.Do("show");
        Assert.Contains("Text \"" + title + "\"", shown);
        Assert.Contains("CoinsText \"0\"", shown);
        Assert.Contains("DoubleRewardButton [button, not interactable]", shown);
        Assert.Contains("ReplayButtonText \"" + rightButton + "\"", shown);
        Assert.Contains("MenuButton [button]", shown);
        Assert.Contains("ShopButton [button]", shown);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void U6_QualityDetectedFromTheMachineThenChosenInSettings()
    {
        // A quality level of -1 makes the optimizer detect one. Here it picks 0, which uses
        // texture limit 2, and choosing 2 in settings brings the limit to 0.
        PlayerBinaryDataManager.SettingsData.QualityLevel = -1;
        PlayerBinaryDataManager.SettingsData.AA = false;
        Level();
        GraphicsOptimizer.GetInstance().Set();
        Assert.Equal(0, PlayerBinaryDataManager.SettingsData.QualityLevel);
        Assert.Equal(2, QualitySettings.masterTextureLimit);
        Game.Do("click PauseButton");
        Game.Do("click SettingsButton");
        Game.Do("set Quality 2");
        // Antialiasing on must give 4 samples and off must give 0.
        Game.Do("set Antialiasing on");
        Assert.Equal(2, PlayerBinaryDataManager.SettingsData.QualityLevel);
        Assert.Equal(0, QualitySettings.masterTextureLimit);
        Assert.Equal(4, QualitySettings.antiAliasing);
        Game.Do("set Antialiasing off");
        Assert.Equal(0, QualitySettings.antiAliasing);
    }

    [Fact]
    public void U7_MusicPlaysOnItsGroupCameraSortsFrontToBackHalfResolution()
    {
        // Music must be playing and looping on the Music mixer group, the main camera must sort
        // opaque objects front to back, and the screen must be 640 by 360.
        Level();
        var music = Game.Find("Music").GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("Music", music.outputAudioMixerGroup.name);
        Assert.Equal(UnityEngine.Rendering.OpaqueSortMode.FrontToBack, Camera.main.opaqueSortMode);
        Assert.Equal(640, Screen.width);
        Assert.Equal(360, Screen.height);
    }
}
