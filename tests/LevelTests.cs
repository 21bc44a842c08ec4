/*
 * Plays the story levels from the menu with text commands and checks dialogue, tips, interactions,
 * objectives and checkpoint reloads. NewGame clears Level1's saved data and starts it, and
 * ToSwitch goes on past the intro dialogues. Run fails a test whenever a command's output contains
 * "error". Text, Localize and PromptText read the on-screen and localized strings that the asserts
 * compare.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class LevelTests
{
    public static string Text(string name)
    {
        // If the object is missing this throws, which fails the calling test.
        return Game.Find(name).GetComponent<TextMeshProUGUI>().text;
    }

    public static string Localize(string key)
    {
        return Singleton<LocalizationManager>.GetInstance().Localize(key);
    }

    /// <summary>
    /// New Game and Play from the menu, at a fresh first level; the intro dialogue is on screen.
    /// </summary>
    public static void NewGame(bool tutorial = false)
    {
        Game.Menu();
        PlayerBinaryDataManager.SettingsData.Tutorial = tutorial;
        // An empty LevelData replaces any saved Level1 progress, so every call starts the level
        // from scratch.
        PlayerBinaryDataManager.SetLevelData("Level1", new LevelData());
        Game.Do("click NewGameButton");
        Game.Do("click StartButton");
        Game.Do("wait 1");
    }

    /// <summary>
    /// Past the intro dialogues: the script waits for the switch.
    /// </summary>
    public static void ToSwitch()
    {
        NewGame();
        Game.Do("click DialogueNext");
        Game.Do("click DialogueSkip");
    }

    public static string PromptText()
    {
        return Game.Find("InteractionPrompt").GetComponentInChildren<TextMeshProUGUI>().text;
    }

    public static void Run(params string[] commands)
    {
        foreach (string c in commands)
        {
            // Only a lowercase "error" in the output fails the run; the match is case-sensitive.
            Assert.DoesNotContain("error", Game.Do(c));
        }
    }

    [Fact]
    public void L1_NewGamePlaysTheFirstLevelScriptToItsEnd()
    {
        NewGame();
        // The waits follow the level's timed steps. At the end the completion screen must exist,
        // Level1 must be completed at checkpoint 0, and Level2's last checkpoint ID must be -1.
        Run("click DialogueNext", "click DialogueSkip", "walk Switch", "click InteractionPrompt", "wait 1.5", "wait 2.5", "wait 3.5",
            "click DialogueOK", "walk Door", "click InteractionPrompt", "wait 1.5", "wait 13", "walk Exit", "click DialogueOK", "wait 1");
        Assert.NotNull(Game.Find("<LevelCompleted>"));
        LevelData level = PlayerBinaryDataManager.GetLevelData("Level1");
        Assert.True(level.isCompleted);
        Assert.Equal(0, level.Checkpoints.Last().CheckpointID);
        Assert.Equal(-1, PlayerBinaryDataManager.GetLevelData("Level2").Checkpoints.Last().CheckpointID);
    }

    [Fact]
    public void L2_DialoguePausesAndOkOrSkipGoesOn()
    {
        NewGame();
        // An open dialogue keeps timeScale at 0. Skipping closes the panel, sets it back to 1, and
        // leaves the crate present and the move joystick enabled.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Dr. Higgs", Text("ActorName"));
        Assert.Null(Game.Find("DialogueOK"));
        string first = Text("Message");
        Run("click DialogueNext");
        Assert.NotEqual(first, Text("Message"));
        Run("click DialogueSkip");
        Assert.Null(Game.Find("DialoguePanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Game.Find("Crate"));
        Assert.True(Game.Find("MoveJoystick").GetComponent<Joystick>().enabled);
    }

    [Fact]
    public void L3_TipsShowInTurnWithTheirIcon()
    {
        // Tips appear only with the tutorial setting turned on.
        NewGame(true);
        // The script's interact tip comes first; the start tips queue behind it once a second has passed.
        Run("click DialogueNext", "click DialogueSkip", "wait 0.5");
        Assert.Equal(Localize("<TipInteract>"), Text("MessageText"));
        Assert.NotNull(Game.Find("InfoIcon"));
        Run("wait 3");
        Assert.Equal(Localize("<TipMove>"), Text("MessageText"));
    }

    [Fact]
    public void L4_LockedDoorRefusesThePlayerThenCallsAndOpens()
    {
        ToSwitch();
        Run("walk Door");
        Assert.Null(Game.Find("InteractionPrompt"));
        // Before the switch the door offers no prompt; afterwards it offers Call. Calling turns
        // the button material to Wait, and four seconds later the panel stands at 2.5 and the
        // prompt reads Close. Closing brings it back to 0 and the prompt to Open.
        Run("walk Switch", "click InteractionPrompt", "wait 1.5", "wait 2.5", "wait 3.5", "click DialogueOK", "walk Door");
        Assert.Equal(Localize("<Call>"), PromptText());
        Run("click InteractionPrompt", "wait 1.5");
        Assert.Equal("Wait", Game.Find("DoorButton").GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.Equal(0, Game.Find("DoorPanel").transform.localPosition.y);
        Run("wait 4");
        Assert.Equal(2.5f, Game.Find("DoorPanel").transform.localPosition.y, 3);
        Assert.Equal(Localize("<Close>"), PromptText());
        Run("click InteractionPrompt", "wait 4");
        Assert.Equal(0, Game.Find("DoorPanel").transform.localPosition.y, 3);
        Assert.Equal(Localize("<Open>"), PromptText());
    }

    [Fact]
    public void L5_ArenaBarricadeIsBuiltByInteraction()
    {
        Game.Menu();
        // Level(Clone) is the name Unity gives an instantiated copy. The built barricade must show
        // Full, have 300 health and offer Destroy.
        Run("click ArenaButton", "click Level(Clone)", "wait 1", "click DialogueOK", "walk Barricade");
        Assert.NotNull(Game.Find("Destroyed"));
        Assert.Equal(Localize("<Construct>"), PromptText());
        Run("click InteractionPrompt", "wait 1.5");
        Assert.True(Game.Find("Barricade").transform.Find("Full").gameObject.activeSelf);
        Assert.Equal(300, Game.Find("Barricade").GetComponent<AI_Agent>().Health);
        Assert.Equal(Localize("<Destroy>"), PromptText());
    }

    [Fact]
    public void L6_BossTargetFallsAndStepsTheScript()
    {
        ToSwitch();
        Run("walk Boss");
        // The boss offers no prompt until it gets the Enable message. After the interaction its
        // rigidbody must stop being kinematic, it must no longer be interactable, and one of the
        // camera's audio sources must be playing.
        Assert.Null(Game.Find("InteractionPrompt"));
        Game.Find("Boss").SendMessage("Enable");
        Run("walk PlayerStart", "walk Boss", "click InteractionPrompt", "wait 2.5");
        Assert.False(Game.Find("Boss").GetComponent<Rigidbody>().isKinematic);
        Assert.Null(Game.Find("InteractionPrompt"));
        Assert.False(Game.Find("Boss").GetComponent<InteractionTarget>().Interactable);
        Assert.Contains(Camera.main.GetComponents<AudioSource>(), s => s.isPlaying);
        // The script left its wait for the switch and disabled it.
        Assert.False(Game.Find("Switch").GetComponent<InteractionTarget>().Interactable);
    }

    [Fact]
    public void L7_KillAndTimerGoalsStepTheScript()
    {
        ToSwitch();
        var switchTarget = Game.Find("Switch").GetComponent<InteractionTarget>();
        // SendMessage passes the goal as a float. The dead zombie leaves Spawned, so index 0
        // points to the second one for the second death. One death leaves the switch interactable;
        // the second disables it.
        Game.Find("ObjectiveManager").SendMessage("SetFragGoal", 2f);
        var point = Game.Find("SpawnPoint1").GetComponent<SpawnPoint>();
        Singleton<Dispather>.GetInstance().Respawner.Spawn(point, "Doctor");
        Singleton<Dispather>.GetInstance().Respawner.Spawn(point, "Doctor");
        point.Spawned[0].Die();
        Run("wait 0.5");
        Assert.True(switchTarget.Interactable);
        point.Spawned[0].Die();
        Run("wait 0.5");
        Assert.False(switchTarget.Interactable);

        ToSwitch();
        switchTarget = Game.Find("Switch").GetComponent<InteractionTarget>();
        // A timer goal of 3 shows "3" at once and disables the switch once three seconds have
        // passed.
        Game.Find("ObjectiveManager").SendMessage("SetTimerGoal", 3f);
        Run("wait 0.1");
        Assert.Equal("3", Text("BigMessageText"));
        Assert.True(switchTarget.Interactable);
        Run("wait 3");
        Assert.False(switchTarget.Interactable);
    }

    [Fact]
    public void L8_ReloadAtCheckpointRestoresThePlayer()
    {
        Game.Menu();
        var level = new LevelData();
        // Continue must restore health 55, clips 3 and 4, 17 heavy ammo and the Key. It must also
        // place the player within 0.5 units of CP1 horizontally; height is ignored.
        level.Checkpoints.Add(new LevelData.Checkpoint
        {
            CheckpointID = 0, Health = 55, LightWeapon = IAPid.defaultLightWeapon, LightWeaponAmmoInClip = 3,
            HeavyWeapon = IAPid.weapon_ar_ak47, HeavyWeaponAmmoInClip = 4, HeavyWeaponAmmo = 17, CollectedItems = { "Key" }
        });
        PlayerBinaryDataManager.SetLevelData("Level1", level);
        PlayerBinaryDataManager.LastLevelID = "Level1";
        Run("click ContinueButton", "wait 1");
        var player = Camera.main.GetComponent<Agent_Human>();
        Assert.Equal(55, player.Health);
        Assert.Equal(IAPid.weapon_ar_ak47, player.WeaponSlots[1].SlotWeapon.GoogleIAPKey);
        Assert.Equal(3, player.WeaponSlots[0].SlotWeapon.Clip);
        Assert.Equal(4, player.WeaponSlots[1].SlotWeapon.Clip);
        Assert.Equal(17, player.WeaponSlots[1].SlotWeapon.Ammo);
        Assert.Equal(new[] { "Key" }, player.Collected);
        Vector3 cp = Game.Find("CP1").transform.position;
        Vector3 away = cp - player.transform.position;
        away.y = 0;
        Assert.True(away.magnitude < 0.5f);
    }
}
