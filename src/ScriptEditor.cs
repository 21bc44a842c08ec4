/*
 * Turns the level's serialized script into a list of this class's private methods, looked up by
 * name and each paired with a parsed argument, and runs them one at a time with an index as the
 * cursor. Start waits for gameplay loading, Init reads the script data and Parse builds the list.
 * LoadCheckpoint then replays the state-changing entries up to the saved checkpoint, and NextStep
 * begins execution. Each step method either calls NextStep to chain straight on, or returns
 * without it and leaves the script paused until NextStep is called again. The list, the index and
 * the CheckpointLoaded flag are the shared state that every step reads.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.Advertisements;

public class ScriptEditor : Singleton<ScriptEditor>, IDestroyable
{
    /// <summary>
    /// Prefix for the logger calls that pass it as their first argument.
    /// </summary>
    private const string d = "ScriptEditor ";

    [Serializable]
    public class Script
    {
        /// <summary>
        /// One serialized step: the method to run and its raw parameter text, which Parse converts.
        /// </summary>
        public Methods methodname;
        public string parameters;
    }

    [Serializable]
    public class ScriptEntry
    {
        public string Method;
        public object Data;
        public bool isSkippable;

        public ScriptEntry(string method, object data, bool isSkippable = false)
        {
            this.Method = method;
            this.Data = data;
            this.isSkippable = isSkippable;
        }
    }

    /// <summary>
    /// A step ready to run: the MethodInfo resolved by name, its converted argument, and whether
    /// checkpoint replay may pass over it.
    /// </summary>
    public class ReflectedScriptEntry
    {
        public MethodInfo Method;
        public object Data;
        public bool isSkippable;

        public ReflectedScriptEntry(string method, object data, bool isSkippable)
        {
            // Only non-public instance methods are searched, so a name with no matching private
            // method leaves Method null.
            Method = GetMethod(method);
            Data = data;
            this.isSkippable = isSkippable;
        }

        //Caching some methods
        public static MethodInfo Checkpoint1 = GetMethod(Methods.Checkpoint1.ToString());
        public static MethodInfo Checkpoint2 = GetMethod(Methods.Checkpoint2.ToString());
        public static MethodInfo Checkpoint3 = GetMethod(Methods.Checkpoint3.ToString());

        /// <summary>
        /// LoadCheckpoint, SkipDialogue and ShowDialogue compare entries with these shared
        /// instances using == to recognise checkpoints, dialogues and interaction waits.
        /// </summary>
        public static MethodInfo Dialogue = GetMethod(Methods.ShowDialogue.ToString());
        public static MethodInfo Interaction = GetMethod(Methods.WaitForInteraction.ToString());

        private static MethodInfo GetMethod(string methodName) { return typeof(ScriptEditor).GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance); }
    }

    /// <summary>
    /// Text is a localization key, or already localized text for the entries that
    /// AddSplittedDialogue appends.
    /// </summary>
    [Serializable]
    public class DialogueEntry
    {
        public Dialogue.Actors actor;
        public string Text;
    }

    /// <summary>
    /// Member names must match private method names for the reflection lookup. JsonUtility writes
    /// enum fields as numbers, so renumbering a member changes which method existing script data
    /// calls. Parse drops negative members such as Comment.
    /// </summary>
    [Serializable]
    public enum Methods
    {
        GoTo = 1,
        GoToHidden = 2,
        GoToAIAgent = 3,
        ShowObject = 5,
        HideObject = 6,
        SetFragGoal = 7,
        SetTimerGoal = 8,
        ShowDialogue = 10,
        TeleportPlayerTo = 11,
        RotatePlayerAs = 12,
        WaitForTimer = 19,
        WaitForAction = 20,
        WaitForInteraction = 26,

        LockDoor = 21,
        UnlockDoor = 22,
        EnableInteraction = 23,
        DisableInteraction = 24,
        Interact = 25,

        PlayLoop = 27,
        StopLoop = 28,

        EndOfLevel = 30,
        ResetPlayerItems = 31,
        DisableMoving = 32,
        EnableMoving = 33,

        InifinityAmmo = 39,
        InfinityFlashlight = 40,

        StartSpawn = 41,
        StopSpawn = 42,
        
        ArenaOn = 43,
        ArenaOff = 44,

        SpawnMob =45,
        EnableMob = 46,
        DisableMob = 47,
        SpawnDoctorZombie = 70,
        SpawnWorkerZombie = 71,
        SpawnOfficeZombie = 72,
        SpawnHomelessZombie = 73,
        SpawnMilitaryZombie = 74,
        SpawnCivillianZombie = 75,
        SpawnPoliceZombie = 76,

        Kill = 50,

        DestroyObject = 51,

        Explode = 52,

        StartShake = 53,
        StopShake = 54,
	Shake = 55,

	SetShakeAmplitude = 56,

	LookAtSlow= 57,
	LookAt = 58,
	LookAtSlowAndBack = 59,
	LookAtAndBack = 60,

    ShowInteractTip =61,
    ShowSilenceTip = 62,
    ShowFireTip = 63,

    /// <summary>
    /// Checkpoint1 to Checkpoint3 correspond to the IDs 0 to 2 that Checkpoint saves and
    /// LoadCheckpoint matches.
    /// </summary>
    Checkpoint1 = 0 +100,
    Checkpoint2 = 1 + 100,
    Checkpoint3 = 2 + 100,

    SwitchToLM = 0 +200,
    SwitchToRandomLM = 1 + 200,

    TakeMedkits = 0 + 300,
    TakeGrenades = 1 +300,
    TakeBatteries = 2 + 300,
    TakeHeavyAmmo = 3+300,

        Comment = -1,
    }

    /// <summary>
    /// Level script text, read as JSON when its start contains the marker and otherwise through
    /// BinarySerializer.
    /// </summary>
    public TextAsset BinaryGameDatAsset;
    /// <summary>
    /// Holds the parsed steps and the dialogue table; ShowDialogue appends to its Dialogues list at
    /// run time.
    /// </summary>
    public GameScript binaryScript;

    public Localization localization;

    /// <summary>
    /// Splits at whitespace that follows ., ! or ?, keeping the punctuation with its sentence:
    /// "Run! Now." becomes "Run!" and "Now.".
    /// </summary>
    Regex phraseparser = new Regex(@"(?<=[\.!\?])\s+");

    int cache = 0;

    /// <summary>
    /// Matches digits with optional dot groups such as "12" or "1.5"; "-1" or "1e3" fail and stay
    /// strings in Parse.
    /// </summary>
    Regex regex = new Regex(@"^\d+(\.\d+)*$", RegexOptions.IgnoreCase); 

    /// <summary>
    /// Executable steps in script order; ShowDialogue inserts extra entries into it while the
    /// script runs.
    /// </summary>
    List<ReflectedScriptEntry> LevelScript;

    public ScriptEditor()
    {
        LevelScript = new List<ReflectedScriptEntry>();
    }

    /// <summary>
    /// Cursor into LevelScript. It is -1 before anything runs, and NextStep increments before
    /// executing, so the first call runs entry 0.
    /// </summary>
    int index = -1;

    /// <summary>
    /// While this is false, NextStep and SkipDialogue do nothing, so the NextStep calls inside
    /// steps replayed by LoadCheckpoint cannot move the cursor.
    /// </summary>
    bool CheckpointLoaded = false;

    /// <summary>
    /// Polls every frame until gameplay loading finishes, then waits one more frame before calling
    /// Init.
    /// </summary>
    private IEnumerator Start()
    {
        while (!Singleton<LoadGameplayComponent>.GetInstance().isLoaded)
        {
            yield return null;
        }
        yield return null;
        Init();
    }

    private void Init()
    {
        // Only the first 20 characters are searched for the marker; text of 20 characters or fewer
        // also takes the legacy path.
        if (BinaryGameDatAsset != null && BinaryGameDatAsset.text.Length > 20 && BinaryGameDatAsset.text.Substring(0, 20).Contains("Script"))
        {
            binaryScript = JsonUtility.FromJson<GameScript>(BinaryGameDatAsset.text);
        }
        else
        {
            Debug.LogWarning("Obsolete level script format - please reimport");
            if (BinaryGameDatAsset == null)
            {
                binaryScript = BinarySerializer.DeserializeResources(this.gameObject.scene.name, false) as GameScript;
            }
            else binaryScript = BinarySerializer.DeserializeAsset(BinaryGameDatAsset, false) as GameScript;
            if (binaryScript == null)
            {
                Singleton<Dispather>.GetInstance().Logger.WriteLog("Cannot find Level GameScript");
            }
        }

        // Cleared first, so a repeated Init rebuilds the list instead of appending to it.
        LevelScript.Clear();

        foreach (ScriptEditor.Script sc in binaryScript.Script)
        {
            Parse(sc.methodname, sc.parameters);
        }

        // Must run before NextStep. It sets CheckpointLoaded, without which NextStep returns at
        // once, and it may leave index on the entry just before the saved checkpoint.
        LoadCheckpoint();

        Singleton<Dispather>.GetInstance().Logger.WriteLog(d, "Blackout remove");
        // Hidden only after replay has placed the player and restored the world state.
        GameObject.Find("Blackout").SetActive(false);

        NextStep();
    }

    /// <summary>
    /// Loads checkpoint for current level_and sets level script to the correct index
    /// also executing all unskippable methods before it
    /// </summary>
    public void LoadCheckpoint()
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog(d, "Checkpoint ckeck");
        // Resuming is tried only when the script contains a checkpoint entry; otherwise index
        // stays -1 and play starts from the first entry.
        if (LevelScript.FindAll(query => query.Method == ReflectedScriptEntry.Checkpoint1 || query.Method == ReflectedScriptEntry.Checkpoint2 || query.Method == ReflectedScriptEntry.Checkpoint3).Count > 0)
        {
            Singleton<Dispather>.GetInstance().Logger.WriteLog(d, "Checkpoint found");
            MethodInfo CheckpointMethod = null;
            List<LevelData.Checkpoint> c = PlayerBinaryDataManager.GetLevelData(Singleton<Levels_Manager>.GetInstance().currentLevel.ID).Checkpoints;
            // The newest list entry decides, not the highest ID. Checkpoint overwrites an existing
            // ID in place, so re-saving checkpoint 0 in a list holding 0 and 1 still leaves 1
            // last.
            LevelData.Checkpoint last = c[c.Count - 1];

            switch (last.CheckpointID)
            {
                case 0:
                    CheckpointMethod = ReflectedScriptEntry.Checkpoint1;
                    break;
                case 1:
                    CheckpointMethod = ReflectedScriptEntry.Checkpoint2;
                    break;

                case 2:
                    CheckpointMethod = ReflectedScriptEntry.Checkpoint3;
                    break;
                // IDs outside 0 to 2 leave CheckpointMethod null, so the level starts from its
                // first entry. An example is the -1 that EndOfLevel writes into the next level's
                // data.
                default:
                    break;
            }

            if (CheckpointMethod != null)
            {
                Singleton<Dispather>.GetInstance().Logger.WriteLog(d, "Checkpoint " ,last.CheckpointID);
                // The first pass only locates the checkpoint entry, whose Data names the object
                // that gives the player's position and rotation.
                while (LevelScript[index + 1].Method != CheckpointMethod)
                {
                    index++;
                }
                SetPlayerToPoint(GameObject.Find((string)LevelScript[index + 1].Data).transform);
                // The second pass replays from the start, running each entry before the checkpoint
                // through ExecuteScript only when it is not skippable.
                index = -1;
                while (LevelScript[index + 1].Method != CheckpointMethod)
                {
                    index++;
                    if (!LevelScript[index].isSkippable)
                    {
                        ExecuteScript();
                    }
                    // Interaction waits are skippable, so the awaited interaction is sent straight
                    // to its target instead. The NextStep inside Interact has no effect because
                    // CheckpointLoaded is still false.
                    if (LevelScript[index].Method == ReflectedScriptEntry.Interaction)
                    {
                        Interact(LevelScript[index].Data as string);
                    }
                }
                // index now points at the entry before the checkpoint, so Init's NextStep runs the
                // checkpoint step itself, which saves again and continues.
                Singleton<Dispather>.GetInstance().Logger.WriteLog(LevelScript[index + 1].Data);
            }
        }
        // Set even when no checkpoint was found, because NextStep depends on it.
        CheckpointLoaded = true;
    }

    /// <summary>
    /// A downward ray of up to 10 units finds the floor under Point. The controller center is
    /// subtracted and half its height added, so the capsule bottom rests on the hit point. With
    /// center (0,1,0), height 2 and a hit at y 5, the transform ends at y 5 plus epsilon.
    /// </summary>
    private void SetPlayerToPoint(Transform Point)
    {
        // Finds the player by the Player tag and also copies Point's rotation, which
        // TeleportPlayerTo does not do.
        Transform player =  GameObject.FindGameObjectWithTag("Player").transform;
        Ray checkMentRay = new Ray(Point.position, Vector3.down);
        RaycastHit hit;
        Physics.Raycast(checkMentRay, out hit, 10);

        CharacterController cc = player.gameObject.GetComponent<CharacterController>();

        Vector3 v3 = hit.point - cc.center;
        v3 += new Vector3(0, cc.height / 2 + Mathf.Epsilon, 0);
        
        player.position = v3;
        player.rotation = Point.rotation;
    }

    /// <summary>
    /// Skips the current run of dialogues
    /// </summary>
    public void SkipDialogue()
    {
        if (!CheckpointLoaded)
        {
            return;
        }
        // Starts at the current entry, the dialogue on screen, and steps past every directly
        // following dialogue entry. It then runs the first non-dialogue entry itself. With
        // dialogues at 4, 5 and 6 and index 4, index becomes 7 and entry 7 runs.
        while (index < LevelScript.Count && LevelScript[index].Method == ReflectedScriptEntry.Dialogue)
        {
            index++;
        }
        // A run of dialogues at the end of the script leaves nothing to execute.
        if (index >= LevelScript.Count)
        {
            return;
        }
        ExecuteScript();
    }




    /// <summary>
    /// Public, so code outside this class can end a wait. WaitForTimer also reaches it by name
    /// through Invoke.
    /// </summary>
    public void NextStep() //Executes next method
    {
        if (!CheckpointLoaded)
        {
            return;
        }
        index++;
        // Past the last entry the script stops, but index still grows on every later call.
        if (index >= LevelScript.Count)
        {
            return;
        }
        ExecuteScript();
    }

    /// <summary>
    /// Data is passed as the single argument, or the method is called with none when Data is null.
    /// Each step's parameter list must therefore fit what Parse produced: a bool, float, Vector2,
    /// Vector3 or string.
    /// </summary>
    private void ExecuteScript()
    {
        if (LevelScript[index].Data != null)
        {
            Singleton<Dispather>.GetInstance().Logger.WriteLog(LevelScript[index].Method, LevelScript[index].Data.ToString());
            LevelScript[index].Method.Invoke(this, new object[] { LevelScript[index].Data });
        }
        else
        {
            Singleton<Dispather>.GetInstance().Logger.WriteLog(LevelScript[index].Method);
            LevelScript[index].Method.Invoke(this, null);
        }
    }

    //Parse input string and stores result in LevelScript
    private void Parse(ScriptEditor.Methods methodname, string input)
    {
        // Negative members such as Comment never reach LevelScript.
        if ((int)methodname < 0)
        {
            return;
        }
        var MethodName = methodname.ToString();

        // Non-skippable entries are the ones LoadCheckpoint re-runs during replay: doors,
        // interactions, loops, spawning, arena, mobs, kills, object visibility, movement, item
        // reset, flashlight and named lightmap. Dialogues, goals, timers, teleports, camera
        // effects, tips, checkpoints and item grants are passed over.
        bool isSkippable;

        //Skippable = methods that can be skipped via checkpoints
        switch (methodname)
        {
            case Methods.LockDoor:
            case Methods.UnlockDoor:
            case Methods.EnableInteraction:
            case Methods.DisableInteraction:
            case Methods.Interact:
            case Methods.PlayLoop:
            case Methods.StopLoop:
            case Methods.ResetPlayerItems:
            case Methods.DisableMoving:
            case Methods.EnableMoving:
            case Methods.InfinityFlashlight:
            case Methods.StartSpawn:
            case Methods.StopSpawn:
            case Methods.ArenaOn:
            case Methods.ArenaOff:
            case Methods.EnableMob:
            case Methods.DisableMob:
            case Methods.Kill:
            case Methods.DestroyObject:
            case Methods.ShowObject:
            case Methods.HideObject:
            case 0:
            case Methods.SwitchToLM:
                isSkippable = false;
                break;
            default:
                isSkippable = true;
                break;
        }

        // Null or empty text gives an entry with null Data, which ExecuteScript invokes with no
        // arguments.
        if (String.IsNullOrEmpty(input))
        {
            LevelScript.Add(new ReflectedScriptEntry(MethodName, null, isSkippable));
            return;
        }

        object convertedInput;

        // The original casing is kept for string arguments such as object names, while the lowered
        // copy drives type detection.
        string originalInput = input; //Passing string without lowering case

        input = input.ToLower();

        // The number of comma-separated parts picks the type. One part becomes a bool, float or
        // string, two a Vector2 and three a Vector3; four or more parts add no entry.
        int n = input.Split(new char[] { ',' }).Length;

        switch (n)
        {
            case 0:
            case 1:
                // Any single part that contains "true" or "false" anywhere becomes that boolean,
                // so "TRUE" gives true.
                if (input.Contains("true"))
                {
                    LevelScript.Add(new ScriptEditor.ReflectedScriptEntry(MethodName, true, isSkippable));
                    break;
                }
                if (input.Contains("false"))
                {
                    LevelScript.Add(new ScriptEditor.ReflectedScriptEntry(MethodName, false, isSkippable));
                    break;
                }
                // "Door_A" fails the number pattern and is stored as "Door_A" with its casing
                // kept; "2.5" matches and becomes 2.5f.
                if (!regex.IsMatch(input))
                {
                    LevelScript.Add(new ScriptEditor.ReflectedScriptEntry(MethodName, originalInput, isSkippable));
                    break;
                }
                LevelScript.Add(new ReflectedScriptEntry(MethodName, Convert.ToSingle(input, CultureInfo.InvariantCulture), isSkippable));

                break;
            case 2:
                // "3,4" becomes Vector2(3,4). Each part goes through Convert.ToSingle, which
                // throws on a non-numeric part.
                convertedInput = new Vector2(Convert.ToSingle(input.Split(new char[] { ',' })[0], CultureInfo.InvariantCulture), Convert.ToSingle(input.Split(new char[] { ',' })[1], CultureInfo.InvariantCulture));
                LevelScript.Add(new ScriptEditor.ReflectedScriptEntry(MethodName, convertedInput, isSkippable));
                break;
            case 3:
                convertedInput = new Vector3(Convert.ToSingle(input.Split(new char[] { ',' })[0], CultureInfo.InvariantCulture), Convert.ToSingle(input.Split(new char[] { ',' })[1], CultureInfo.InvariantCulture), Convert.ToSingle(input.Split(new char[] { ',' })[2], CultureInfo.InvariantCulture));
                LevelScript.Add(new ScriptEditor.ReflectedScriptEntry(MethodName, convertedInput, isSkippable));
                break;
        }

    }

    /// <summary>
    /// Public, so other components can read which object the script is waiting on.
    /// </summary>
    public string InteractionTarget;
    //Methods
    void WaitForInteraction(string target)
    {
        // Does not advance. The script stays on this entry until NextStep is called, and
        // checkpoint replay uses this entry's Data to re-send the interaction.
        InteractionTarget = target;
    }

    

    /// <summary>
    /// n arrives as a float from Parse, and the loop makes one CollectAmmo call per unit; a
    /// fractional count rounds up, so 2.5 gives three calls. The other Take steps follow the same
    /// pattern with their own argument.
    /// </summary>
    void TakeHeavyAmmo(float n)
    {
        Agent_Human ah = Camera.main.GetComponent<Agent_Human>();
        for (int i = 0; i < n; i++)
        {
            ah.CollectAmmo((int)Weapon.AmmoType.Heavy);
        }
        NextStep();
    }

    void TakeBatteries(float n)
    {
        Agent_Human ah = Camera.main.GetComponent<Agent_Human>();
        for (int i = 0; i < n; i++)
        {
            ah.CollectAmmo((int)Weapon.AmmoType.Battery);
        }
        NextStep();
    }

    void TakeGrenades(float n)
    {
        Agent_Human ah = Camera.main.GetComponent<Agent_Human>();
        for (int i = 0; i < n; i++)
        {
            ah.CollectAmmo((int)Weapon.AmmoType.Grenade);
        }
        NextStep();
    }

    void TakeMedkits(float n)
    {
        Agent_Human ah = Camera.main.GetComponent<Agent_Human>();
        for (int i = 0; i < n; i++)
        {
            ah.CollectAmmo((int)Weapon.AmmoType.Medkit);
        }
        NextStep();
    }

    /// <summary>
    /// Makes one CollectAmmo call, then clears the flashlight's collectable clip type and switches
    /// the light on.
    /// </summary>
    void InfinityFlashlight()
    {
        Agent_Human ah = Camera.main.GetComponent<Agent_Human>();
        ah.CollectAmmo((int)Weapon.AmmoType.Battery);
        ah.Flashlight.CollectableClipID = Weapon.AmmoType.None;
        ah.Flashlight.FlashlightOn();
        NextStep();
    }

    /// <summary>
    /// Only Movement joysticks are toggled, so the other on-screen controls stay usable;
    /// EnableMoving reverses this.
    /// </summary>
    void DisableMoving()
    {
        Joystick[] joysticks = UnityEngine.Object.FindObjectsOfType<Joystick>();
        foreach (Joystick joystick in joysticks)
        {
            if (joystick.ControllerType == Joystick.JoystickType.Movement)
            {
                joystick.enabled = false;
            }
        }
        NextStep();
    }

    void EnableMoving()
    {
        Joystick[] joysticks = UnityEngine.Object.FindObjectsOfType<Joystick>();
        foreach (Joystick joystick in joysticks)
        {
            if (joystick.ControllerType == Joystick.JoystickType.Movement)
            {
                joystick.enabled = true;
            }
        }
        NextStep();
    }

    void InifinityAmmo()
    {
        Agent_Human ah = Camera.main.GetComponent<Agent_Human>();
        ah.WeaponSlots[0].SlotWeapon.CollectableClipID = Weapon.AmmoType.None;
        ah.WeaponSlots[1].SlotWeapon.CollectableClipID = Weapon.AmmoType.None;
        NextStep();
    }

    /// <summary>
    /// Health returns to BaseHealth and both slots lose their reserve ammo. A slot whose
    /// collectable type is Pistol gets a full clip, any other slot an empty one.
    /// </summary>
    void ResetPlayerItems()
    {
        Agent_Human ah = Camera.main.GetComponent<Agent_Human>();
        ah.Health = ah.BaseHealth;
        ah.WeaponSlots[0].SlotWeapon.Ammo = 0;
        ah.WeaponSlots[1].SlotWeapon.Ammo = 0;
        if (ah.WeaponSlots[0].SlotWeapon.CollectableClipID == Weapon.AmmoType.Pistol)
        {
            ah.WeaponSlots[0].SlotWeapon.Clip = (int)ah.WeaponSlots[0].SlotWeapon.ClipSize;
        }
        else { ah.WeaponSlots[0].SlotWeapon.Clip = 0; }
        if (ah.WeaponSlots[1].SlotWeapon.CollectableClipID == Weapon.AmmoType.Pistol)
        {
            ah.WeaponSlots[1].SlotWeapon.Clip = (int)ah.WeaponSlots[1].SlotWeapon.ClipSize;
        }
        else { ah.WeaponSlots[1].SlotWeapon.Clip = 0; }
        NextStep();
    }

    /// <summary>
    /// Copies rotation only, on the player object held by LoadGameplayComponent rather than the
    /// Player-tagged one.
    /// </summary>
    void RotatePlayerAs(string objectname)
    {
        Transform player = Singleton<LoadGameplayComponent>.GetInstance().PlayerGO.transform;

        Transform p = GameObject.Find(objectname).transform;

        player.rotation = p.rotation;
        NextStep();
    }

    /// <summary>
    /// Uses the same ground placement as SetPlayerToPoint but sets position only, keeping the
    /// current rotation.
    /// </summary>
    void TeleportPlayerTo(string objectname)
    {
        Transform player = Singleton<LoadGameplayComponent>.GetInstance().PlayerGO.transform;

        Transform p = GameObject.Find(objectname).transform;

        Ray checkMentRay = new Ray(p.position, Vector3.down);
        RaycastHit hit;
        Physics.Raycast(checkMentRay, out hit, 10);

        CharacterController cc = player.GetComponent<CharacterController>();

        Vector3 v3 = hit.point - cc.center;
        v3 += new Vector3(0, cc.height / 2 + Mathf.Epsilon, 0);

        player.position = v3;
        NextStep();
    }

    /// <summary>
    /// Hands the goal to ObjectiveManager and does not advance, so the script waits on this entry
    /// until NextStep is called. SetTimerGoal behaves the same way.
    /// </summary>
    void SetFragGoal(float goal)
    {
        GameObject.Find("ObjectiveManager").SendMessage("SetFragGoal", goal);
    }

    void SetTimerGoal(float goal)
    {
        GameObject.Find("ObjectiveManager").SendMessage("SetTimerGoal", goal);
    }

    /// <summary>
    /// Advances after timer seconds. Because this entry is skippable, replay never schedules it.
    /// </summary>
    void WaitForTimer(float timer)
    {
        Invoke("NextStep", timer);
    }

    void StopLoop(string ObjectName)
    {
        AudioLoopPlayer alp = GameObject.Find(ObjectName).GetComponent<AudioLoopPlayer>();
        alp.Stop();
        NextStep();
    }

    void PlayLoop(string ObjectName)
    {
        GameObject.Find(ObjectName).GetComponent<AudioLoopPlayer>().Play();
        NextStep();
    }

    /// <summary>
    /// No LookAt step advances the script. The slow forms set the middle flag and the AndBack forms
    /// the last one; LookAt passes false twice.
    /// </summary>
    void LookAtSlow(string ObjectName)
    {
        Singleton<CharacterMoveAndLook>.GetInstance().LookAt(GameObject.Find(ObjectName).transform.position, true, false);
    }

    void LookAt(string ObjectName)
    {
        Singleton<CharacterMoveAndLook>.GetInstance().LookAt(GameObject.Find(ObjectName).transform.position, false, false);
    }

    void LookAtSlowAndBack(string ObjectName)
    {
        Singleton<CharacterMoveAndLook>.GetInstance().LookAt(GameObject.Find(ObjectName).transform.position, true, true);
    }

    void LookAtAndBack(string ObjectName)
    {
        Singleton<CharacterMoveAndLook>.GetInstance().LookAt(GameObject.Find(ObjectName).transform.position, false, true);
    }

    /// <summary>
    /// Only stores the amplitude that Shake and ShakeThat read later.
    /// </summary>
    void SetShakeAmplitude(float n)
    {
        Singleton<CharacterMoveAndLook>.GetInstance().ShakeAmplitude = n;
        NextStep();
    }

    void StopShake()
    {
        Singleton<CharacterMoveAndLook>.GetInstance().StopShake();
        NextStep();
    }

    void StartShake()
    {
        Singleton<CharacterMoveAndLook>.GetInstance().StartShake();
        NextStep();
    }

    /// <summary>
    /// Fades a shake out over about n seconds and advances at once without waiting. The amplitude
    /// drops by amplitude/10/n every 0.1 s: an amplitude of 5 with n 2 gives steps of 0.25, so 20
    /// steps or 2 seconds. The coroutine starts only while this component is active and enabled.
    /// </summary>
    void Shake(float n)
    {
        if(this.isActiveAndEnabled)
        {
            StartCoroutine(ShakeThat(Singleton<CharacterMoveAndLook>.GetInstance().ShakeAmplitude/10 / n));
        }
        NextStep();
    }

    IEnumerator ShakeThat(float delta)
    {
        // Saved so it can be restored after the loop has run the amplitude down to zero or below.
        float Amplitude = Singleton<CharacterMoveAndLook>.GetInstance().ShakeAmplitude;
        Singleton<CharacterMoveAndLook>.GetInstance().StartShake();
        while (Singleton<CharacterMoveAndLook>.GetInstance().ShakeAmplitude > 0)
        {
            yield return new WaitForSeconds(0.1f);
            Singleton<CharacterMoveAndLook>.GetInstance().ShakeAmplitude -= delta;
        }
        // Stops the shake first and restores the saved amplitude a frame later, so the next shake
        // starts from the configured value.
        Singleton<CharacterMoveAndLook>.GetInstance().StopShake();
        yield return null;
        Singleton<CharacterMoveAndLook>.GetInstance().ShakeAmplitude = Amplitude;
    }

    /// <summary>
    /// Both Mob steps are non-skippable, so replay restores the last Mob setting made before the
    /// checkpoint.
    /// </summary>
    void DisableMob()
    {
        Singleton<Dispather>.GetInstance().Respawner.Mob = false;
        NextStep();
    }

    void EnableMob()
    {
        Singleton<Dispather>.GetInstance().Respawner.Mob = true;
        NextStep();
    }

    /// <summary>
    /// Loads a lightmap picked by Utils.RandomRange; a night lightmap also grants batteries through
    /// TakeBatteries(1), which steps the script itself.
    /// </summary>
    void SwitchToRandomLM()
    {
        int n = Utils.RandomRange(0, Singleton<Lightmap_Controller>.GetInstance().Lightmaps.Count - 1);
        Singleton<Lightmap_Controller>.GetInstance().LoadLM(n);
        if (Singleton<Lightmap_Controller>.GetInstance().Lightmaps[n].LightmapType == Lightmap_Controller._LigtmapType.Night)
        {
            TakeBatteries(1);
        }
        else
        {
            NextStep();
        }
    }

    /// <summary>
    /// Non-skippable, so resuming from a checkpoint reloads the named lightmap.
    /// </summary>
    void SwitchToLM(string lightmap)
    {
        Singleton<Lightmap_Controller>.GetInstance().LoadLM(lightmap);
        NextStep();
    }

    void Explode(string ObjectName)
    {
        GameObject go = GameObject.Find(ObjectName);
        Singleton<EffectManager>.GetInstance().InstantiateEffect("Explosion", go.transform.position, Vector3.up);
        NextStep();
    }

    /// <summary>
    /// Takes a random point from the SpawnArea on the named object. When that returns null no mob
    /// spawns, but the script still advances.
    /// </summary>
    void SpawnMob(string ObjectName)
    {
        SpawnPoint point = GameObject.Find(ObjectName).GetComponent<SpawnArea>().GetRandomPoint();
        if (point != null)
            Singleton<Dispather>.GetInstance().Respawner.SpawnMob(point);
        NextStep();
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so an inactive one is looked up by name under
    /// the Interaction object instead. ShowObject and HideObject use the same fallback.
    /// </summary>
    void DestroyObject(string ObjectName)
    {
        GameObject go = GameObject.Find(ObjectName);
        if (go == null)
            go = GameObject.Find("Interaction").transform.FindChild(ObjectName).gameObject;
        UnityEngine.Object.Destroy(go);
        NextStep();
    }

    /// <summary>
    /// Saves a snapshot of the player into the level data for levelID. It holds health, flashlight
    /// clip, the light and heavy weapon keys and clips, heavy reserve ammo, and the extra weapon in
    /// the last slot when there is one. An entry with the same ID is replaced in place, a new ID is
    /// appended, and the data is written back with SetLevelData.
    /// </summary>
    void Checkpoint(int index, string levelID)
    {
        Agent_Human ah = Camera.main.GetComponent<Agent_Human>();
        LevelData ld = PlayerBinaryDataManager.GetLevelData(levelID);
        LevelData.Checkpoint ch = new LevelData.Checkpoint();
        ch.CheckpointID = index;
        ch.Health = ah.Health;
        ch.Batteries = ah.Flashlight.Clip;
        ch.LightWeapon = ah.WeaponSlots[0].SlotWeapon.GoogleIAPKey;
        ch.LightWeaponAmmoInClip = ah.WeaponSlots[0].SlotWeapon.Clip;
        ch.HeavyWeapon = ah.WeaponSlots[1].SlotWeapon.GoogleIAPKey;
        ch.HeavyWeaponAmmoInClip = ah.WeaponSlots[1].SlotWeapon.Clip;
        ch.HeavyWeaponAmmo = ah.WeaponSlots[1].SlotWeapon.Ammo;
        if (ah.HasExtraWeapon)
        {
            ch.hasExtraWeapon = ah.HasExtraWeapon;
            ch.ExtraWeapon = ah.WeaponSlots[ah.WeaponSlots.Count - 1].SlotWeapon.GoogleIAPKey;
            ch.ExtraWeaponAmmoInClip = ah.WeaponSlots[ah.WeaponSlots.Count - 1].SlotWeapon.Clip;
            ch.ExtraWeaponAmmo = ah.WeaponSlots[ah.WeaponSlots.Count - 1].SlotWeapon.Ammo;
        }
        int ind = ld.Checkpoints.FindIndex(query => query.CheckpointID == index);
        if (ind == -1)
        {
            ld.Checkpoints.Add(ch);
        }
        else
        {
            ld.Checkpoints[ind] = ch;
        }
        ch.CollectedItems = ah.Collected;
        PlayerBinaryDataManager.SetLevelData(levelID, ld);
    }

    /// <summary>
    /// position is not used here; LoadCheckpoint reads the same Data as the name of the object to
    /// place the player at. Checkpoint2 and Checkpoint3 differ only in the IDs 1 and 2.
    /// </summary>
    void Checkpoint1(string position)
    {
        Checkpoint(0, Singleton<Levels_Manager>.GetInstance().currentLevel.ID);
        Singleton<MessageBox>.GetInstance().ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<Checkpoint>"), MessageBox.MessageType.Done, 2, 0.3f);
        NextStep();
    }

    void Checkpoint2(string position)
    {
        Checkpoint(1, Singleton<Levels_Manager>.GetInstance().currentLevel.ID);
        Singleton<MessageBox>.GetInstance().ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<Checkpoint>"), MessageBox.MessageType.Done, 2, 0.3f);
        NextStep();
    }

    void Checkpoint3(string position)
    {
        Checkpoint(2, Singleton<Levels_Manager>.GetInstance().currentLevel.ID);
        Singleton<MessageBox>.GetInstance().ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<Checkpoint>"), MessageBox.MessageType.Done, 2, 0.3f);
        NextStep();
    }

    /// <summary>
    /// The tip steps show their hint and continue straight on.
    /// </summary>
    void ShowFireTip()
    {
        Singleton<MessageBox>.GetInstance().ShowFireTip(true);
        NextStep();
    }

    void ShowSilenceTip()
    {
        Singleton<MessageBox>.GetInstance().ShowSilenceTip(true);
        NextStep();
    }

    void ShowInteractTip()
    {
        Singleton<MessageBox>.GetInstance().ShowInteractTip(true);
        NextStep();
    }

    /// <summary>
    /// Sets the agent's Health to 0 directly and leaves the rest to AI_Agent.
    /// </summary>
    void Kill(string ObjectName)
    {
        AI_Agent ai = GameObject.Find(ObjectName).GetComponent<AI_Agent>();
        ai.Health = 0;
        NextStep();
    }

    void ShowObject(string ObjectName)
    {
        GameObject go = GameObject.Find(ObjectName);
        if (go == null)
            go = GameObject.Find("Interaction").transform.FindChild(ObjectName).gameObject;
        go.SetActive(true);
        NextStep();
    }

    void HideObject(string ObjectName)
    {
        GameObject go = GameObject.Find(ObjectName);
        Debug.Log(go);
        if (go == null) 
            go = GameObject.Find("Interaction").transform.FindChild(ObjectName).gameObject;
        Debug.Log(go);
        go.SetActive(false);
        Debug.Log(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        NextStep();
    }

    /// <summary>
    /// Ends the run without calling NextStep. The -1 checkpoint saved into the next level's data
    /// matches no Checkpoint method, so that level starts from its first entry. LevelComplete goes
    /// to the camera's parent and all its children, with no error if none of them handles it.
    /// </summary>
    void EndOfLevel()
    {
        Singleton<Dispather>.GetInstance().Respawner.StopSpawn();
        Checkpoint(-1, Singleton<Levels_Manager>.GetInstance().currentLevel.NextLevelID);
        Camera.main.transform.parent.BroadcastMessage("LevelComplete", SendMessageOptions.DontRequireReceiver);
        Singleton<MessageBox>.GetInstance().ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<LevelCompleted>"), MessageBox.MessageType.Done, 2, 0.3f);
    }

    /// <summary>
    /// Leaves the script paused on this entry until NextStep is called.
    /// </summary>
    void WaitForAction()
    {
        return;
    }

    /// <summary>
    /// The three GoTo steps differ only in the ObjectiveManager message they send, and none of them
    /// advances the script.
    /// </summary>
    void GoTo(string ObjectName)
    {
        GameObject.Find("ObjectiveManager").SendMessage("SetGoToTarget", ObjectName);
    }

    void GoToHidden(string ObjectName)
    {
        GameObject.Find("ObjectiveManager").SendMessage("SetGoToTargetHidden", ObjectName);
    }

    void GoToAIAgent(string ObjectName)
    {
        GameObject.Find("ObjectiveManager").SendMessage("SetGoToTargetMoving",ObjectName);
    }

    /// <summary>
    /// Door and interaction steps forward a message to the named object. All of them are
    /// non-skippable, so replay re-sends them in order.
    /// </summary>
    void LockDoor(string ObjectName)
    {
        GameObject go = GameObject.Find(ObjectName);
        go.SendMessage("Lock");
        NextStep();
    }

    void UnlockDoor(string ObjectName)
    {
        GameObject go = GameObject.Find(ObjectName);
        go.SendMessage("Unlock");
        NextStep();
    }

    void EnableInteraction(string ObjectName)
    {
        GameObject go = GameObject.Find(ObjectName);
        go.SendMessage("Enable");
        NextStep();
    }

    void DisableInteraction(string ObjectName)
    {
        GameObject go = GameObject.Find(ObjectName);
        go.SendMessage("Disable");
        NextStep();
    }

    /// <summary>
    /// Sends true with the message. Checkpoint replay also calls this for entries that waited on an
    /// interaction.
    /// </summary>
    void Interact(string ObjectName)
    {
        GameObject go = GameObject.Find(ObjectName);
        go.SendMessage("Interact", true);
        NextStep();
    }

    /// <summary>
    /// n indexes binaryScript.Dialogues. When the text is a localization key, the localized text is
    /// cut at sentence ends into chunks of about 300 characters. Each chunk becomes a dialogue step
    /// inserted right after the current one, and NextStep shows the first. Otherwise the text is
    /// shown as it is.
    /// </summary>
    void ShowDialogue(float n)
    {
        if (Singleton<LocalizationManager>.GetInstance().HasLocalization(binaryScript.Dialogues[(int)n].Text))
        {
            //Splitting dialogs
            int splitter = 1;
            int MaxChars = 300;

            string lines = Singleton<LocalizationManager>.GetInstance().Localize(binaryScript.Dialogues[(int)n].Text);
            string[] lineArray = phraseparser.Split(lines);

            StringBuilder s = new StringBuilder();

            for (int i = 0; i < lineArray.Length; i++)
            {
                // Flushes before a sentence that would bring the chunk to 300 characters. A
                // 200-character sentence leaves 201 characters with its space, and a following
                // 150-character sentence would make 351. So the first chunk is flushed and the
                // second sentence starts a new one.
                if (s.Length + lineArray[i].Length >= MaxChars)
                {
                    // A single sentence of 300 or more characters becomes a chunk of its own.
                    if (s.Length == 0)
                    {
                        s.Append(lineArray[i]);
                        AddSplittedDialogue((int)n, ref s, splitter);
                        splitter++;
                        continue;
                    }
                    else AddSplittedDialogue((int)n, ref s, splitter); splitter++;
                }
                s.Append(lineArray[i]);
                s.Append(" ");
            }
            // The remaining text forms the last chunk.
            if (s.Length != 0)
            {
                AddSplittedDialogue((int)n, ref s, splitter); splitter++;
            }
            NextStep();
        }
        else
        {
            // The chunks inserted above are consecutive dialogue entries, so every chunk but the
            // last is shown with this flag set.
            bool NonSkippable = index + 1 < LevelScript.Count && LevelScript[index + 1].Method == ReflectedScriptEntry.Dialogue;
            Singleton<Dialogue>.GetInstance().ShowDialogue(binaryScript.Dialogues[(int)n].actor, binaryScript.Dialogues[(int)n].Text, NonSkippable);
        }
    }

    /// <summary>
    /// Adds the chunk to the dialogue table and inserts a skippable ShowDialogue step at index +
    /// increment, so increments 1, 2 and 3 keep the chunks in order. The builder is replaced
    /// through ref, so the caller goes on with an empty one.
    /// </summary>
    void AddSplittedDialogue(int currentdialogue, ref StringBuilder builder, int increment)
    {
        DialogueEntry entry = new DialogueEntry();
        entry.actor = binaryScript.Dialogues[currentdialogue].actor;
        entry.Text = builder.ToString();
        binaryScript.Dialogues.Add(entry);
        LevelScript.Insert(index + increment, new ReflectedScriptEntry(Methods.ShowDialogue.ToString(), (binaryScript.Dialogues.Count - 1), true));
        builder = new StringBuilder();
    }

    /// <summary>
    /// n is a duration in seconds. Above zero, ArenaOffNostep turns the arena off after n seconds
    /// without calling NextStep, since the script has already moved on. With 0 the arena stays on
    /// until an ArenaOff step.
    /// </summary>
    void ArenaOn(float n)
    {
        Singleton<Dispather>.GetInstance().Respawner.ArenaOn();
        if (n > Mathf.Epsilon)
            Invoke("ArenaOffNostep", n);
        NextStep();
    }

    void ArenaOffNostep()
    {
        Singleton<Dispather>.GetInstance().Respawner.ArenaOff();
    }

    void ArenaOff()
    {
        Singleton<Dispather>.GetInstance().Respawner.ArenaOff();
        NextStep();
    }

    /// <summary>
    /// Each Spawn...Zombie method passes a fixed type name and the SpawnPoint on the named object
    /// to Respawner.Spawn, then advances.
    /// </summary>
    void SpawnDoctorZombie(string ObjectName)
    {
        Singleton<Dispather>.GetInstance().Respawner.Spawn(GameObject.Find(ObjectName).GetComponent<SpawnPoint>(), "Doctor");
        NextStep();
    }

    void SpawnWorkerZombie(string ObjectName)
    {
        Singleton<Dispather>.GetInstance().Respawner.Spawn(GameObject.Find(ObjectName).GetComponent<SpawnPoint>(), "Worker");
        NextStep();
    }

    void SpawnOfficeZombie(string ObjectName)
    {
        Singleton<Dispather>.GetInstance().Respawner.Spawn(GameObject.Find(ObjectName).GetComponent<SpawnPoint>(), "Office");
        NextStep();
    }

    void SpawnHomelessZombie(string ObjectName)
    {
        Singleton<Dispather>.GetInstance().Respawner.Spawn(GameObject.Find(ObjectName).GetComponent<SpawnPoint>(), "Homeless");
        NextStep();
    }

    void SpawnMilitaryZombie(string ObjectName)
    {
        Singleton<Dispather>.GetInstance().Respawner.Spawn(GameObject.Find(ObjectName).GetComponent<SpawnPoint>(), "Military");
        NextStep();
    }

    void SpawnCivillianZombie(string ObjectName)
    {
        Singleton<Dispather>.GetInstance().Respawner.Spawn(GameObject.Find(ObjectName).GetComponent<SpawnPoint>(), "Civiliian");
        NextStep();
    }

    void SpawnPoliceZombie(string ObjectName)
    {
        Singleton<Dispather>.GetInstance().Respawner.Spawn(GameObject.Find(ObjectName).GetComponent<SpawnPoint>(), "Police");
        NextStep();
    }

    /// <summary>
    /// Spawning steps are non-skippable, so replay leaves the respawner as the last such step
    /// before the checkpoint set it.
    /// </summary>
    void StartSpawn()
    {
        Singleton<Dispather>.GetInstance().Respawner.StartSpawn();
        NextStep();
    }

    void StopSpawn()
    {
        Singleton<Dispather>.GetInstance().Respawner.StopSpawn();
        NextStep();
    }
}
