/*
 * Drives the menu scene through the Game harness and the MenuTests helpers, then checks what the
 * action left behind: stored level data in PlayerBinaryDataManager, the active scene, or which
 * children are active. Most tests start with Game.Menu(), seed data with MenuTests.SetLevel, act
 * through a manager singleton or a "click"/"signal" command, and then assert. Level locks and
 * saved prefs are shared with other tests, so the tests that change them put them back, either in
 * a finally block or by saving again.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the menu's jobs rest on: level progress, going back to the menu, the loaders, the
/// login reconcile and the rank icon.
/// </summary>
public class MenuRulesTests
{
    [Fact]
    public void LevelsManagerClearsCheckpointsKeepsTheBestStarsAndCompletes()
    {
        Game.Menu();
        var levels = Levels_Manager.GetInstance();
        // Level2 starts uncompleted with 2 stars and checkpoints -1, 0 and 3; clearing must drop 0
        // and 3 but keep the -1 start checkpoint.
        MenuTests.SetLevel("Level2", false, 2, -1, 0, 3);
        levels.ClearCheckpoint("Level2");
        Assert.Equal(new[] { -1 }, MenuTests.Checkpoints("Level2"));

        // SetStars and CompleteLevel act on currentLevel, so it has to be set before they are
        // called.
        levels.currentLevel = levels.GetLevelByID("Level2");
        // Stars only go up: 1 against a stored 2 leaves 2, while 3 replaces it.
        levels.SetStars(1);
        Assert.Equal(2, PlayerBinaryDataManager.GetLevelData("Level2").Stars);
        levels.SetStars(3);
        Assert.Equal(3, PlayerBinaryDataManager.GetLevelData("Level2").Stars);
        levels.CompleteLevel();
        Assert.True(PlayerBinaryDataManager.GetLevelData("Level2").isCompleted);
    }

    [Fact]
    public void ContinueAndNextLevelGoToTheMenuWhenThereIsNoLevelToLoad()
    {
        Game.Menu();
        var levels = Levels_Manager.GetInstance();
        // With an empty last level, Continue has nothing to load and must fall back to the menu.
        PlayerBinaryDataManager.LastLevelID = "";
        AssertMenuLoadsAgain("click ContinueButton");

        // Level select lists only Level1 and Level2 (see MenuTests.M3), so from Level2 there is no
        // next level.
        levels.currentLevel = levels.GetLevelByID("Level2");
        AssertMenuLoadsAgain("signal E_NextLevel");

        levels.currentLevel = levels.GetLevelByID("Level1");
        // From Level1 the next level is Level2, which is locked here, so the menu loads instead.
        // The check after the finally block shows that Level2's checkpoints are still cut back to
        // the start one.
        MenuTests.SetLevel("Level2", false, 0, -1, 2);
        levels.GetLevelByID("Level2").Locked = true;
        // The lock sits on a shared level object, so it is lifted again even if the assertion
        // fails.
        try
        {
            AssertMenuLoadsAgain("signal E_NextLevel");
        }
        finally
        {
            levels.GetLevelByID("Level2").Locked = false;
        }
        Assert.Equal(new[] { -1 }, MenuTests.Checkpoints("Level2"));
    }

    /// <summary>
    /// Keeps a reference to the current Menu object and runs the command. Unity's overloaded ==
    /// reports a destroyed object as null, so the check proves the menu scene was loaded again
    /// rather than just left in place.
    /// </summary>
    static void AssertMenuLoadsAgain(string command)
    {
        Game.Menu();
        GameObject menu = Game.Find("Menu");
        MenuTests.Do(command);
        Assert.True(menu == null);
        Assert.Equal("Menu", MenuTests.Scene);
    }

    [Fact]
    public void PlayServicesLoaderShowsAMessageOrProgressAndHidesAfterTwentySeconds()
    {
        Game.Menu();
        // The loader panel is the first child of PlayServices/Loader.
        Transform panel = Game.Find("PlayServices").transform.Find("Loader").GetChild(0);
        // Progress 0 shows only the text, on a panel with 0.75 alpha. Progress 0.5 shows the
        // slider at that value plus the tips, and the panel turns fully opaque.
        PlayServices.GetInstance().ShowLoader(0f);
        Assert.True(panel.Find("Text").gameObject.activeSelf);
        Assert.False(panel.Find("Slider").gameObject.activeSelf);
        Assert.False(panel.Find("Tips").gameObject.activeSelf);
        Assert.Equal(0.75f, panel.GetComponent<Image>().color.a);

        PlayServices.GetInstance().ShowLoader(0.5f);
        Assert.False(panel.Find("Text").gameObject.activeSelf);
        Assert.Equal(0.5f, panel.Find("Slider").GetComponent<Slider>().value);
        Assert.True(panel.Find("Tips").gameObject.activeSelf);
        Assert.Equal(1f, panel.GetComponent<Image>().color.a);

        // Still shown after 19 seconds and hidden after 21, so the loader hides itself somewhere
        // between the two.
        EngineLoop.RunSeconds(19);
        Assert.True(panel.gameObject.activeSelf);
        EngineLoop.RunSeconds(2);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void RuntimeLoaderBelongsToTheOwnerThatBuiltIt()
    {
        Game.Menu();
        var ui = RuntimeUIManager.GetInstance();
        ui.BuildLoader("first", " 1");
        // A second owner's BuildLoader does not take over: the text still ends with " 1".
        ui.BuildLoader("second", " 2");
        Assert.EndsWith(" 1", LoaderText().text);
        ui.DestroyLoader("second");
        // One frame is run so that any deferred destruction has finished before the next build and
        // check.
        EngineLoop.Run(1);
        // The first owner can still build with new text after the other owner's DestroyLoader.
        ui.BuildLoader("first", " 3");
        Assert.EndsWith(" 3", LoaderText().text);
        ui.DestroyLoader("first");
        EngineLoop.Run(1);
        Assert.Null(LoaderText());
    }

    static TextMeshProUGUI LoaderText()
    {
        // Finds the loader by its Rotator named "Rotator" and reads the sibling "Text".
        // SingleOrDefault gives null when no loader exists and throws if there are two, so every
        // use also checks that at most one loader exists.
        return Object.FindObjectsOfType<Rotator>().Where(r => r.name == "Rotator")
            .Select(r => r.transform.parent.Find("Text").GetComponent<TextMeshProUGUI>()).SingleOrDefault();
    }

    [Fact]
    public void LoginReconcilesScoresBothWaysAndSavesOnlyAChangedPlayerID()
    {
        Game.Menu();
        Dispather.GetInstance().PlayerServices.Login();
        var boards = Dispather.GetInstance().Leaderboards;
        var data = PlayerBinaryDataManager.PlayerData;
        // Local XP matches the leaderboard, local arena is 5 above it, the player ID differs, and
        // the saved prefs are blanked so any save can be seen.
        int xp = (int)boards.GetCurrentPlayerScore(LeaderboardID.PlayersTop);
        int arena = (int)boards.GetCurrentPlayerScore(LeaderboardID.ArenaTop) + 5;
        data.XP = xp;
        data.Arena = arena;
        data.PlayerID = "another";
        PlayerPrefs.SetString("PlayerData", "");
        // Reloading the menu runs the login reconcile: the higher local arena score goes up to the
        // leaderboard, and the changed player ID is saved into the PlayerData pref.
        Game.Menu();
        Assert.Equal(arena, boards.GetCurrentPlayerScore(LeaderboardID.ArenaTop));
        Assert.Contains(Dispather.GetInstance().PlayerServices.GetPlayerID(), PlayerPrefs.GetString("PlayerData"));

        // Second pass: the local scores are zeroed so the leaderboard values come back down. The
        // ID is unchanged, so nothing is saved and the "unsaved" marker stays.
        data.XP = 0;
        data.Arena = 0;
        PlayerPrefs.SetString("PlayerData", "unsaved");
        Game.Menu();
        Assert.Equal(xp, data.XP);
        Assert.Equal(arena, data.Arena);
        Assert.Equal("unsaved", PlayerPrefs.GetString("PlayerData"));
        // Writes the real data back over the marker for the tests that follow.
        PlayerBinaryDataManager.SaveBinaryPrefs();
    }

    [Fact]
    public void RankIconShowsNoneOutsideTheRanksAndSpacesItsIcons()
    {
        Game.Menu();
        var icon = Game.Find("RankIcon").GetComponent<RankIcon>();
        var layout = icon.GetComponent<VerticalLayoutGroup>();
        // Each tuple is (rank, active icons, layout spacing): 0 and 26 show no icons at -20, 2
        // shows two icons at -18, and 4 shows four at -10.
        foreach (var (rank, icons, spacing) in new[] { (0, 0, -20f), (2, 2, -18f), (4, 4, -10f), (26, 0, -20f) })
        {
            icon.Value = rank;
            Assert.Equal(icons, icon.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            Assert.Equal(spacing, layout.spacing);
        }
    }
}
