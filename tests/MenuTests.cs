/*
 * Runs the menu's player-facing jobs through the Game harness: load the menu, issue "click" or
 * "signal" commands through Do, then check the active scene, the objects that can be found and the
 * stored checkpoints. The class also holds helpers used by the other test classes: Do fails on
 * harness error output, Scene names the active scene, and SetLevel and Checkpoints write and read
 * level data in PlayerBinaryDataManager.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The menu's jobs (M1 to M7, M9), run from the menu scene as a player runs them.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Wraps Game.Do and fails the test if the output contains "error:". The output is returned so
    /// callers can check replies such as "not interactable".
    /// </summary>
    internal static string Do(string command)
    {
        string output = Game.Do(command);
        Assert.DoesNotContain("error:", output);
        return output;
    }

    internal static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    /// <summary>
    /// Replaces the stored level data outright, with checkpoints in the order given. For example,
    /// SetLevel("Level1", false, 0, -1, 1) stores an uncompleted level with 0 stars and checkpoints
    /// [-1, 1].
    /// </summary>
    internal static void SetLevel(string id, bool completed, int stars, params int[] checkpoints)
    {
        var data = new LevelData { isCompleted = completed, Stars = stars };
        foreach (int cp in checkpoints)
            data.Checkpoints.Add(new LevelData.Checkpoint { CheckpointID = cp });
        PlayerBinaryDataManager.SetLevelData(id, data);
    }

    internal static int[] Checkpoints(string id)
    {
        // Returns the IDs in stored order, so callers compare ordered arrays.
        return PlayerBinaryDataManager.GetLevelData(id).Checkpoints.Select(c => c.CheckpointID).ToArray();
    }

    [Fact]
    public void M1_NewGameOpensEquipmentAndPlayStartsTheFirstLevel()
    {
        // Seeding checkpoint 1 shows that a new game cuts Level1 back to the start checkpoint.
        SetLevel("Level1", false, 0, -1, 1);
        Game.Menu();
        Do("click NewGameButton");
        Assert.NotNull(Game.Find("Equip"));
        Do("click StartButton");
        Assert.Equal("Level1", Scene);
        Assert.Equal(new[] { -1 }, Checkpoints("Level1"));
        Assert.NotNull(Game.Find("DialoguePanel"));
    }

    [Fact]
    public void M2_ContinueLoadsTheLastLevel()
    {
        PlayerBinaryDataManager.LastLevelID = "Level2";
        Game.Menu();
        Do("click ContinueButton");
        Assert.Equal("Level2", Scene);
    }

    [Fact]
    public void M3_LevelSelectShowsTheLevelsAndLoadsOnlyUnlockedOnes()
    {
        SetLevel("Level1", false, 2, -1);
        Game.Menu();
        Do("click LevelsButton");
        Level[] shown = UnityEngine.Object.FindObjectsOfType<Level>();
        // The assertion expects Level1 and then Level2, and indexes the two by that order below.
        Assert.Equal(new[] { "Level1", "Level2" }, shown.Select(l => l.id));
        Level first = shown[0], second = shown[1];
        // Level names are localized from "<id>" keys.
        Assert.Equal(LocalizationManager.GetInstance().Localize("<Level1>"), first.Name.text);
        Assert.Equal(2, first.Stars.Count(s => s.activeSelf));
        Assert.False(first.Lock.activeSelf);
        Assert.True(second.Lock.activeSelf);
        // The harness reports a click on a locked level as not interactable rather than as an
        // error.
        Assert.Contains("not interactable", Do("click " + second.Name.text));

        Do("click ArenaButton");
        // The arena tab lists only the arena level.
        Assert.Equal(new[] { "Arena1" }, UnityEngine.Object.FindObjectsOfType<Level>().Select(l => l.id));
        Do("click LevelsBackButton");
        Assert.Null(Game.Find("LevelSelect"));
        Assert.Equal("Menu", Scene);

        Do("click LevelsButton");
        Do("click " + first.Name.text);
        Assert.Equal("Level1", Scene);
    }

    [Fact]
    public void M4_OtherGamesPrivacyInfoAndExit()
    {
        Game.Menu();
        // Cleared so that indexes 0 and 1 hold the two URLs opened by the next clicks.
        Application.OpenedUrls.Clear();
        Do("click OtherGamesButton");
        Do("click PrivacyButton");
        Assert.StartsWith("https://play.google.com/store/apps/developer", Application.OpenedUrls[0]);
        Assert.Contains("privacy-policy", Application.OpenedUrls[1]);
        Do("click InfoButton");
        Assert.NotNull(Game.Find("GPG_Info"));
        Do("click InfoCloseButton");
        Assert.Null(Game.Find("GPG_Info"));
        try
        {
            // Exit asks to quit and shows a loader. The finally block clears the request and
            // reloads the menu so later tests do not start with a pending quit.
            Do("click ExitButton");
            Assert.True(EngineLoop.QuitRequested);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<Rotator>(), r => r.name == "Rotator");
        }
        finally
        {
            EngineLoop.QuitRequested = false;
            Game.Menu();
        }
    }

    [Fact]
    public void M5_EndCommandsReplayOrMoveOn()
    {
        Game.Menu();
        var levels = Levels_Manager.GetInstance();
        // currentLevel is set before the reload that follows; the end signals below rely on it
        // surviving that reload.
        levels.currentLevel = levels.GetLevelByID("Level1");
        SetLevel("Level1", false, 0, -1, 0, 1);
        Game.Menu();
        Do("signal E_ReplayCheckpoint");
        Assert.Equal("Level1", Scene);
        // Replaying from a checkpoint keeps every checkpoint, while replaying the level cuts back
        // to [-1].
        Assert.Equal(new[] { -1, 0, 1 }, Checkpoints("Level1"));

        Game.Menu();
        Do("signal E_ReplayLevel");
        Assert.Equal("Level1", Scene);
        Assert.Equal(new[] { -1 }, Checkpoints("Level1"));

        SetLevel("Level2", false, 0, -1, 2);
        Game.Menu();
        // The next level after Level1 is Level2, and its checkpoints are cut back on the way in.
        Do("signal E_NextLevel");
        Assert.Equal("Level2", Scene);
        Assert.Equal(new[] { -1 }, Checkpoints("Level2"));

        Game.Menu();
        GameObject menu = Game.Find("Menu");
        Do("signal E_Menu");
        Assert.True(menu == null, "the menu was loaded again");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void M6_LoaderAndRuntimePopUps()
    {
        Game.Menu();
        GameObject panel = Game.Find("PlayServices").transform.Find("Loader").GetChild(0).gameObject;
        PlayServices.GetInstance().ShowLoader(0.1f);
        Assert.True(panel.activeSelf);
        PlayServices.GetInstance().HideLoader();
        Assert.False(panel.activeSelf);

        var ui = RuntimeUIManager.GetInstance();
        bool closed = false;
        // The error window shows the message in its Content text; OK runs the callback and closes
        // the window.
        ui.Error("Oops", () => closed = true);
        Assert.Equal("Oops", Game.Find("ErrorWindow").transform.Find("Content").GetComponent<TextMeshProUGUI>().text);
        Do("click OK");
        Assert.True(closed);
        Assert.Null(Game.Find("ErrorWindow"));
        ui.Success("Done");
        Assert.NotNull(Game.Find("SuccessWindow"));
        Do("click OK");
        Assert.Null(Game.Find("SuccessWindow"));
    }

    [Fact]
    public void M7_LoginPanelConnectsDisconnectsAndReconnects()
    {
        Game.Load("Level1");
        Game.Menu();
        var services = Dispather.GetInstance().PlayerServices;
        // XP is set equal to the leaderboard score so the reconcile on the next reload has nothing
        // to change.
        PlayerBinaryDataManager.PlayerData.XP = (int)Dispather.GetInstance().Leaderboards.GetCurrentPlayerScore(LeaderboardID.PlayersTop);
        Game.Menu();
        Assert.True(services.ConnectedNow);
        // The player name shown is the account name of the machine running the tests.
        Assert.Equal(Environment.UserName, Game.Find("PlayerName").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(services.GetPlayerID(), PlayerBinaryDataManager.PlayerData.PlayerID);
        int level = StatisticsManager.GetInstance().GetLevelByXP(PlayerBinaryDataManager.PlayerData.XP);
        // The rank icon shows the level StatisticsManager derives from the stored XP.
        Assert.Equal(level, Game.Find("RankIcon").GetComponent<RankIcon>().Value);

        // Logging out swaps the user info for a reconnect button; clicking it swaps them back.
        services.LoginLogout();
        Assert.False(services.ConnectedNow);
        Assert.NotNull(Game.Find("ReconnectButton"));
        Assert.Null(Game.Find("UserInfo"));

        Do("click ReconnectButton");
        Assert.True(services.ConnectedNow);
        Assert.NotNull(Game.Find("UserInfo"));
        Assert.Null(Game.Find("ReconnectButton"));

        // Showing achievements writes to Console.Error, so the stream is captured and put back in
        // finally even if the command fails.
        TextWriter log = Console.Error;
        var captured = new StringWriter();
        Console.SetError(captured);
        try
        {
            Do("signal GPG_AchievementsShow");
        }
        finally
        {
            Console.SetError(log);
        }
        // The captured output must name the first AchievementListZD2 value.
        Assert.Contains("Achievement " + Enum.GetValues(typeof(AchievementListZD2)).GetValue(0), captured.ToString());
    }

    [Fact]
    public void M9_RankIconShowsTintedIconsForTheRank()
    {
        Game.Menu();
        var icon = Game.Find("RankIcon").GetComponent<RankIcon>();
        foreach (int rank in new[] { 1, 7, 25 })
        {
            icon.Value = rank;
            var shown = icon.GetComponentsInChildren<SVGImporter.SVGImage>(true).Where(i => i.gameObject.activeSelf).ToList();
            // The icon count is (rank - 1) % 5 + 1: rank 1 shows 1, rank 7 shows (6 % 5) + 1 = 2,
            // and rank 25 shows 5. Every active icon uses the very material instance GetLevelColor
            // returns.
            Assert.Equal((rank - 1) % 5 + 1, shown.Count);
            Assert.All(shown, i => Assert.Same(StatisticsManager.GetInstance().GetLevelColor(rank), i.material));
        }
    }
}
