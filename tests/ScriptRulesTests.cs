/*
 * Tests the level script and the Level1 objects it drives. The first test reaches into
 * ScriptEditor by reflection, through its non-public LevelScript list and Parse method, to see
 * which entry each method and input produce. The rest play Level1 through the LevelTests helpers
 * (Run, Text, Localize, NewGame, ToSwitch) and check checkpoint resume, dialogue paging, the door,
 * the barricade and the message queue. Continue seeds a single-checkpoint save and presses
 * Continue, so each resume case starts from one known checkpoint.
 */
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static LevelTests;

public class ScriptRulesTests
{
    [Fact]
    public void ParseTypesByPartCountMarksSkippableStepsAndDropsComments()
    {
        var editor = new ScriptEditor();
        var flags = BindingFlags.NonPublic | BindingFlags.Instance;
        var list = (IList)typeof(ScriptEditor).GetField("LevelScript", flags).GetValue(editor);
        var parse = typeof(ScriptEditor).GetMethod("Parse", flags);
        // Notes the list length, invokes Parse, and returns the entry appended, or null if none
        // was. A null therefore means the input was dropped.
        ScriptEditor.ReflectedScriptEntry Parse(ScriptEditor.Methods method, string input)
        {
            int count = list.Count;
            parse.Invoke(editor, new object[] { method, input });
            return list.Count > count ? (ScriptEditor.ReflectedScriptEntry)list[count] : null;
        }

        // Comments never become entries, and a GoTo with four parts is dropped.
        Assert.Null(Parse(ScriptEditor.Methods.Comment, "a note"));
        Assert.Null(Parse(ScriptEditor.Methods.GoTo, "1,2,3,4"));
        // The Interact input "TRUE" becomes the bool true.
        Assert.Equal(true, Parse(ScriptEditor.Methods.Interact, "TRUE").Data);
        Assert.Equal(2.5f, Parse(ScriptEditor.Methods.SetTimerGoal, "2.5").Data);
        var culture = CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, yet "2.5" still parses as 2.5, so parsing
        // does not follow the current culture. The culture is put back in finally.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(2.5f, Parse(ScriptEditor.Methods.SetTimerGoal, "2.5").Data);
            Assert.Equal(new Vector2(3.5f, 4), Parse(ScriptEditor.Methods.GoTo, "3.5,4").Data);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        // GoTo data depends on part count: a single part stays a string even when numeric, like
        // "-1", while two numbers give a Vector2 and three a Vector3.
        Assert.Equal("Door_A", Parse(ScriptEditor.Methods.GoTo, "Door_A").Data);
        Assert.Equal("-1", Parse(ScriptEditor.Methods.GoTo, "-1").Data);
        Assert.Equal(new Vector2(3, 4), Parse(ScriptEditor.Methods.GoTo, "3,4").Data);
        Assert.Equal(new Vector3(1, 2, 3), Parse(ScriptEditor.Methods.GoTo, "1,2,3").Data);
        // EndOfLevel with empty input still gives an entry, with null Data and the reflected
        // method named EndOfLevel.
        var end = Parse(ScriptEditor.Methods.EndOfLevel, "");
        Assert.Null(end.Data);
        Assert.Equal("EndOfLevel", end.Method.Name);

        // Steps that change the world are not skippable; dialogue, item grants, checkpoints and
        // waits are. The checkpoint test below shows that resuming applies the first kind.
        Assert.False(Parse(ScriptEditor.Methods.UnlockDoor, "Door").isSkippable);
        Assert.False(Parse(ScriptEditor.Methods.SwitchToLM, "Night").isSkippable);
        Assert.False(Parse(ScriptEditor.Methods.HideObject, "Sign").isSkippable);
        Assert.True(Parse(ScriptEditor.Methods.ShowDialogue, "0").isSkippable);
        Assert.True(Parse(ScriptEditor.Methods.TakeHeavyAmmo, "1").isSkippable);
        Assert.True(Parse(ScriptEditor.Methods.Checkpoint1, "CP1").isSkippable);
        Assert.True(Parse(ScriptEditor.Methods.WaitForInteraction, "Door").isSkippable);
    }

    static void Continue(LevelData.Checkpoint checkpoint)
    {
        // Turns the tutorial off, stores Level1 with only the given checkpoint as the last level,
        // presses Continue and waits a second for the level to start.
        Game.Menu();
        PlayerBinaryDataManager.SettingsData.Tutorial = false;
        var level = new LevelData();
        level.Checkpoints.Add(checkpoint);
        PlayerBinaryDataManager.SetLevelData("Level1", level);
        PlayerBinaryDataManager.LastLevelID = "Level1";
        Run("click ContinueButton", "wait 1");
    }

    [Fact]
    public void CheckpointReplaysTheWorldStepsAndResumesThere()
    {
        Continue(new LevelData.Checkpoint { CheckpointID = 0, Health = 80, HeavyWeapon = IAPid.defaultHeavyWeapon, HeavyWeaponAmmo = 5 });
        // Resuming at checkpoint 0 applies the world steps before it (the lighting switch, hidden
        // objects, the stopped alarm and the disabled switch) without showing their dialogue.
        Assert.Null(Game.Find("DialoguePanel"));
        Assert.NotNull(Game.Find("NightLight"));
        Assert.Null(Game.Find("DayLight"));
        Assert.NotNull(Game.Find("Crate"));
        Assert.Null(Game.Find("Sign"));
        Assert.Null(Game.Find("Debris"));
        Assert.False(Game.Find("Alarm").GetComponent<AudioSource>().isPlaying);
        Assert.False(Game.Find("Switch").GetComponent<InteractionTarget>().Interactable);
        Assert.Equal(Weapon.AmmoType.None, Camera.main.GetComponent<Agent_Human>().Flashlight.CollectableClipID);
        // Item grants are skippable: the saved heavy ammo stands.
        Assert.Equal(5, Camera.main.GetComponent<Agent_Human>().WeaponSlots[1].SlotWeapon.Ammo);
        // The checkpoint step itself runs again.
        Assert.Equal(Localize("<Checkpoint>"), Text("MessageText"));
        Run("wait 4");
        // Four seconds later the door panel has risen to 2.5, so the door opened.
        Assert.Equal(2.5f, Game.Find("DoorPanel").transform.localPosition.y, 3);
        Assert.Null(Game.Find("DialoguePanel"));
        Run("walk Exit");
        Assert.Equal(Localize("<L1_Outro>"), Text("Message").TrimEnd());

        // The start checkpoint a previous level leaves (ID -1) equips the player and starts at the first step.
        Continue(new LevelData.Checkpoint { CheckpointID = -1, Health = 70, HeavyWeapon = IAPid.defaultHeavyWeapon });
        // The start checkpoint's health of 70 is applied, and the first dialogue is on screen.
        Assert.Equal(70, Camera.main.GetComponent<Agent_Human>().Health);
        Assert.Equal("Dr. Higgs", Text("ActorName"));
    }

    [Fact]
    public void LongDialoguesSplitAtSentenceEndsAndTheLastOfARunShowsOk()
    {
        NewGame();
        string intro = Localize("<L1_Intro>");
        string first = Text("Message");
        Run("click DialogueNext");
        string second = Text("Message");
        // The intro is at least 300 characters long and is paged into parts under 300 each. The
        // first part ends at a '.', '!' or '?', and the parts join back into the whole text.
        Assert.True(intro.Length >= 300);
        Assert.True(first.Length < 300 && second.Length < 300);
        Assert.Contains(first.TrimEnd().Last(), ".!?");
        Assert.Equal(intro, (first + second).TrimEnd());
        // Inside a run of dialogue Next stays. On the last part Next and Skip go, and OK resumes
        // the script, which then shows the crate.
        Run("click DialogueNext", "click DialogueNext");
        Assert.Equal(Localize("<L1_Radio2>"), Text("Message").TrimEnd());
        Assert.NotNull(Game.Find("DialogueNext"));
        Run("click DialogueNext");
        Assert.Null(Game.Find("DialogueNext"));
        Assert.Null(Game.Find("DialogueSkip"));
        Run("click DialogueOK");
        Assert.NotNull(Game.Find("Crate"));
    }

    [Fact]
    public void LockedDoorObeysOnlyTheScriptAndItsCallDelayWaitsOnce()
    {
        ToSwitch();
        var door = Game.Find("Door").GetComponent<InteractionTarget_Door>();
        var button = Game.Find("DoorButton").GetComponent<MeshRenderer>();
        var panel = Game.Find("DoorPanel").transform;
        var switchTarget = Game.Find("Switch").GetComponent<InteractionTarget>();
        // A player's Interact on the locked door does nothing: the panel stays down and the switch
        // stays interactable.
        door.Interact();
        Run("wait 0.5");
        Assert.Equal(0, panel.localPosition.y);
        Assert.True(switchTarget.Interactable);

        // The script's Interact step opens a locked door; the call delay steps the script first.
        Game.Find("Door").SendMessage("Interact", true);
        // The scripted call shows the "Wait" material and disables the switch. The panel is still
        // down after 2 seconds and up after 4.
        Assert.Equal("Wait", button.sharedMaterial.name);
        Assert.False(switchTarget.Interactable);
        Run("wait 2");
        Assert.Equal(0, panel.localPosition.y);
        Run("wait 2");
        Assert.Equal(2.5f, panel.localPosition.y, 3);

        // Locking shuts an open door; once unlocked it opens again without waiting.
        Run("wait 2", "click DialogueOK");
        door.Lock();
        Run("wait 1.5");
        Assert.Equal(0, panel.localPosition.y);
        Assert.Equal("Locked", button.sharedMaterial.name);
        door.Unlock();
        door.Interact();
        Run("wait 1.5");
        Assert.Equal(2.5f, panel.localPosition.y, 3);
    }

    [Fact]
    public void BarricadeMeshFollowsHealth()
    {
        ToSwitch();
        var go = Game.Find("Barricade");
        var agent = go.GetComponent<AI_Agent>();
        var barricade = go.GetComponent<InteractionTarget_Barricade>();
        // Returns the one active mesh among Full, Half and Destroyed. Single throws unless exactly
        // one is active, so every call also checks that.
        string Mesh() => new[] { "Full", "Half", "Destroyed" }.Single(n => go.transform.Find(n).gameObject.activeSelf);
        // At 300 health, 150 damage shows Half and a further 150 shows Destroyed. Interacting with
        // the destroyed barricade restores Full and 300 health and leaves it interactable, and the
        // next Interact shows Destroyed.
        Assert.Equal(300, agent.Health);
        Assert.Equal("Full", Mesh());
        Assert.False(barricade.Interactable);
        agent.TakeDamage(150);
        Assert.Equal("Half", Mesh());
        agent.TakeDamage(150);
        Assert.Equal("Destroyed", Mesh());
        barricade.Interact();
        Assert.Equal("Full", Mesh());
        Assert.Equal(300, agent.Health);
        Assert.True(barricade.Interactable);
        barricade.Interact();
        Assert.Equal("Destroyed", Mesh());
    }

    [Fact]
    public void MessagesWaitForThoseBeforeThemAndTipsShowOnce()
    {
        ToSwitch();
        var box = Singleton<MessageBox>.GetInstance();
        // "First" is on screen with its warning icon at 0.5 seconds; by 1 second both messages are
        // off; at 1.5 seconds the big "3" shows with a camera sound while the plain message
        // handler stays hidden. It is gone after a further second.
        box.ShowMessage("First", MessageBox.MessageType.Warning, 1, 0.5f);
        box.ShowMessage("3", MessageBox.MessageType.Big, 1, 0.3f);
        Run("wait 0.5");
        Assert.Equal("First", Text("MessageText"));
        Assert.NotNull(Game.Find("WarningIcon"));
        Assert.Null(Game.Find("BigMessage"));
        Run("wait 0.5");
        Assert.Null(Game.Find("MessageHandler"));
        Assert.Null(Game.Find("BigMessage"));
        Run("wait 0.5");
        Assert.Equal("3", Text("BigMessageText"));
        Assert.Null(Game.Find("MessageHandler"));
        Assert.Contains(Camera.main.GetComponents<AudioSource>(), s => s.isPlaying);
        Run("wait 1");
        Assert.Null(Game.Find("BigMessage"));

        // One message queued just before the one on screen hides and one just after: each shows in turn.
        box.ShowMessage("A", MessageBox.MessageType.TextOnly, 1, 0.3f);
        Run("wait 0.5");
        box.ShowMessage("B", MessageBox.MessageType.TextOnly, 1, 0.3f);
        Run("wait 0.3");
        box.ShowMessage("C", MessageBox.MessageType.TextOnly, 1, 0.3f);
        Run("wait 0.2");
        Assert.Equal("B", Text("MessageText"));
        Run("wait 1.1");
        Assert.Equal("C", Text("MessageText"));
        Run("wait 1");

        // The first call is made with the tutorial off. With it on, the tip shows once, and after
        // 2.4 seconds nothing is left queued. Passing true shows the tip again.
        box.ShowInteractTip();
        PlayerBinaryDataManager.SettingsData.Tutorial = true;
        box.ShowInteractTip();
        box.ShowInteractTip();
        Run("wait 0.1");
        Assert.Equal(Localize("<TipInteract>"), Text("MessageText"));
        Run("wait 2.3");
        Assert.Null(Game.Find("MessageHandler"));
        box.ShowInteractTip(true);
        Run("wait 0.1");
        Assert.Equal(Localize("<TipInteract>"), Text("MessageText"));
        // The tutorial flag is shared settings data, so it is turned back off.
        PlayerBinaryDataManager.SettingsData.Tutorial = false;
    }
}
