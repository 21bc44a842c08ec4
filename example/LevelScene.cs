/*
 * Builds one level scene from code: a player rig, the managers and their assets, the named world
 * objects, then the UI canvases, all wired through component fields. Build runs the steps in a
 * fixed order because later steps use earlier results. BuildManagers and BuildUI both take the
 * rig, and BuildUI reaches the Agent_Human on the rig's camera and finds its RadarCamera child by
 * name. The Helpers region gives every step the same ways to make positioned objects, full-size
 * rects, inactive panels, texts and buttons.
 */
using System.Reflection;
using RalvoVel;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The level scenes (Level1, Level2, Arena1): the player rig, the level's managers and panels, the objects
/// the level scripts name (doors, targets, spawn points, markers). Art is blank placeholders.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// The rig must exist before BuildManagers and BuildUI, which both take it; BuildWorld uses
    /// nothing from the other steps.
    /// </summary>
    public static void Build(string sceneName)
    {
        var player = BuildPlayer();
        BuildManagers(sceneName, player);
        BuildWorld();
        BuildUI(player);
    }

    #region Player

    static GameObject BuildPlayer()
    {
        // The rig starts at (0,1,0), the same spot as PlayerStart in BuildWorld, and carries the
        // CharacterController and the Player tag.
        var rig = Object3D("Player", null, new Vector3(0, 1, 0));
        rig.tag = "Player";
        rig.AddComponent<CharacterController>();

        var camera = Object3D("Main Camera", rig.transform, new Vector3(0, 0.7f, 0));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        camera.AddComponent<AudioSource>();
        camera.AddComponent<CameraSettings>();
        // Agent_Human goes on the camera, not the rig, so BuildUI reaches it from the rig with
        // GetComponentInChildren.
        camera.AddComponent<Agent_Human>();

        // Parented to the rig thirty units above it, so it moves with the player; BuildUI finds it
        // by the name RadarCamera, so the name must stay as it is.
        var radar = Object3D("RadarCamera", rig.transform, new Vector3(0, 30, 0));
        radar.tag = "RadarCamera";
        radar.AddComponent<Camera>();
        return rig;
    }

    #endregion

    #region Managers

    static void BuildManagers(string sceneName, GameObject player)
    {
        // Each manager gets its own root object; only LoadGameplayComponent and ScriptEditor are
        // wired here, to the rig and to the scene's script asset.
        new GameObject("LoadGameplayComponent").AddComponent<LoadGameplayComponent>().PlayerGO = player;
        // The script comes from Scripts/ plus the scene name, e.g. Scripts/Level1, the same path
        // MenuScene.NewLevel loads for each level.
        new GameObject("ScriptEditor").AddComponent<ScriptEditor>().BinaryGameDatAsset = Resources.Load<TextAsset>("Scripts/" + sceneName);
        new GameObject("StatisticsManager").AddComponent<StatisticsManager>();
        new GameObject("NewAI").AddComponent<NewAI>();
        new GameObject("RespawnManagerMain").AddComponent<RespawnManagerMain>();
        new GameObject("EffectManager").AddComponent<EffectManager>();
        new GameObject("CharacterMoveAndLook").AddComponent<CharacterMoveAndLook>();
        new GameObject("ObjectiveManager").AddComponent<ObjectiveManager>();
        new GameObject("GraphicsOptimizer").AddComponent<GraphicsOptimizer>();

        // The Music clip comes from Assets.NewClip, which creates it once and returns the same
        // registered clip on later calls with that name.
        var music = new GameObject("Music").AddComponent<BackgroundMusicPlayer>();
        music.Music = Assets.NewClip("Music");
        music.RandomStart = true;
        music.FadeIn = true;

        var lightmaps = new GameObject("Lightmap_Controller").AddComponent<Lightmap_Controller>();
        // Both lights sit at local (0,10,0) under the controller; Night is deactivated so only the
        // day light is on at first.
        var day = Object3D("DayLight", lightmaps.transform, new Vector3(0, 10, 0));
        var night = Object3D("NightLight", lightmaps.transform, new Vector3(0, 10, 0));
        night.SetActive(false);
        lightmaps.Lightmaps.Add(NewLightmap("Day", Lightmap_Controller._LigtmapType.Day, day));
        lightmaps.Lightmaps.Add(NewLightmap("Night", Lightmap_Controller._LigtmapType.Night, night));
    }

    /// <summary>
    /// Adds a Light to the given object and wraps it as one lightmap entry whose only object is
    /// that light.
    /// </summary>
    static Lightmap_Controller.Lightmap NewLightmap(string name, Lightmap_Controller._LigtmapType type, GameObject light)
    {
        light.AddComponent<Light>();
        var lightmap = new Lightmap_Controller.Lightmap();
        lightmap.Name = name;
        lightmap.LightmapType = type;
        lightmap.Objects.Add(light);
        return lightmap;
    }

    #endregion

    #region World

    static void BuildWorld()
    {
        // Named markers at fixed spots; CP2 and CP3 share (0,1,5), and PlayerStart matches the
        // rig's (0,1,0).
        Object3D("PlayerStart", null, new Vector3(0, 1, 0));
        Object3D("CP1", null, new Vector3(0, 1, 26));
        Object3D("CP2", null, new Vector3(0, 1, 5));
        Object3D("CP3", null, new Vector3(0, 1, 5));
        Object3D("Exit", null, new Vector3(0, 1, 40));
        Object3D("Lift", null, new Vector3(0, 1, 44));

        // Objects the scripts show, hide and destroy; inactive ones are found under "Interaction".
        var interaction = Object3D("Interaction", null, Vector3.zero).transform;
        // Crate is the one object here that starts inactive.
        Object3D("Crate", interaction, new Vector3(2, 0.5f, 10)).SetActive(false);
        Object3D("Sign", interaction, new Vector3(-2, 1, 12));
        Object3D("Debris", interaction, new Vector3(2, 0.5f, 24));
        var alarm = Object3D("Alarm", interaction, new Vector3(0, 3, 15));
        // The loop player sits beside an AudioSource that already holds the blank Alarm clip.
        alarm.AddComponent<AudioSource>().clip = Assets.NewClip("Alarm");
        alarm.AddComponent<AudioLoopPlayer>();

        BuildSwitch();
        BuildDoor();
        BuildBarricade();
        BuildBoss();
        BuildSpawns();
        BuildBystander();
    }

    static void BuildSwitch()
    {
        // A 3x2x3 trigger box around (0,1,10) marks where the switch can be used; one second of
        // fill, with NextScriptStep set.
        var go = Object3D("Switch", null, new Vector3(0, 1, 10));
        Trigger(go, new Vector3(3, 2, 3));
        var target = go.AddComponent<InteractionTarget_SendMessage>();
        target.onInteract = new UnityEvent();
        target.TimeToFill = 1;
        target.text = "Use";
        target.NextScriptStep = true;
        target.InteractSound = Assets.NewClip("Switch");
    }

    /// <summary>
    /// A sliding door, locked at first, whose first opening waits for its call delay.
    /// </summary>
    static void BuildDoor()
    {
        var go = Object3D("Door", null, new Vector3(0, 1, 20));
        // The 4x2x4 trigger box marks where the door can be used; the NavMeshObstacle is on the
        // same object.
        Trigger(go, new Vector3(4, 2, 4));
        go.AddComponent<NavMeshObstacle>();
        var door = go.AddComponent<InteractionTarget_Door>();
        door.onInteract = new UnityEvent();
        door.TimeToFill = 1;
        // The three materials are blank and told apart only by their names.
        door.CallDelay = 3;
        door.speed = 1;
        door.Locked = new Material((Shader)null) { name = "Locked" };
        door.Unlocked = new Material((Shader)null) { name = "Unlocked" };
        door.Wait = new Material((Shader)null) { name = "Wait" };
        door.MoveSound = Assets.NewClip("DoorMove");
        door.StopSound = Assets.NewClip("DoorStop");
        // The panel is the one moving part: index 0 of MovingObjects, MovingObjectsClosed and
        // MovingObjectsOpen belong together, so it goes from local (0,0,0) to (0,2.5,0); these
        // arrays line up by index.
        var panel = Object3D("DoorPanel", go.transform, Vector3.zero);
        panel.AddComponent<MeshRenderer>();
        var button = Object3D("DoorButton", go.transform, new Vector3(1.5f, 0, -0.5f));
        door.Buttons = new[] { button.AddComponent<MeshRenderer>() };
        door.MovingObjects = new[] { panel.transform };
        door.MovingObjectsClosed = new[] { Vector3.zero };
        door.MovingObjectsOpen = new[] { new Vector3(0, 2.5f, 0) };
        // The rotation arrays are empty rather than null, so there is nothing to rotate.
        door.RotatingObjects = new Transform[0];
        door.RotatingObjectsClosed = new Vector3[0];
        door.RotatingObjectsOpen = new Vector3[0];
        // _isLocked is private, so it is set by reflection; if the field is renamed, GetField
        // returns null and SetValue throws a NullReferenceException while building.
        typeof(InteractionTarget_Door).GetField("_isLocked", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(door, true);
    }

    static void BuildBarricade()
    {
        // A 4x2x2 trigger plus an AI_Agent with 300 base health on the same object.
        var go = Object3D("Barricade", null, new Vector3(-10, 1, 30));
        Trigger(go, new Vector3(4, 2, 2));
        var agent = go.AddComponent<AI_Agent>();
        agent.BaseHealth = 300;
        var barricade = go.AddComponent<InteractionTarget_Barricade>();
        barricade.onInteract = new UnityEvent();
        barricade.TimeToFill = 1;
        // The three state children share the barricade's position; only Full stays active at
        // start.
        barricade.Full = Object3D("Full", go.transform, Vector3.zero);
        barricade.Half = Object3D("Half", go.transform, Vector3.zero);
        barricade.Destroyed = Object3D("Destroyed", go.transform, Vector3.zero);
        barricade.Half.SetActive(false);
        barricade.Destroyed.SetActive(false);
    }

    static void BuildBoss()
    {
        var go = Object3D("Boss", null, new Vector3(10, 1, 30));
        Trigger(go, new Vector3(3, 2, 3));
        // Kinematic, so physics does not move the body at start.
        go.AddComponent<Rigidbody>().isKinematic = true;
        var boss = go.AddComponent<InteractionTarget_PhysicsControl>();
        boss.onInteract = new UnityEvent();
        boss.TimeToFill = 1;
        boss.text = "Push";
        // Not interactable at first; the boss model is a separate root at (10,0,34), not a child
        // of Boss, and only its Animator is linked.
        boss.InteractableByDefault = false;
        boss.InteractSound = Assets.NewClip("BossFall");
        boss.BossAnimator = Object3D("BossModel", null, new Vector3(10, 0, 34)).AddComponent<Animator>();
    }

    static void BuildSpawns()
    {
        // Four standalone points at (12,0,15), (-12,0,15), (12,0,-12) and (-12,0,-12).
        Object3D("SpawnPoint1", null, new Vector3(12, 0, 15)).AddComponent<SpawnPoint>();
        Object3D("SpawnPoint2", null, new Vector3(-12, 0, 15)).AddComponent<SpawnPoint>();
        Object3D("SpawnPoint3", null, new Vector3(12, 0, -12)).AddComponent<SpawnPoint>();
        Object3D("SpawnPoint4", null, new Vector3(-12, 0, -12)).AddComponent<SpawnPoint>();

        var area = Object3D("SpawnArea", null, new Vector3(0, 0, 30));
        area.AddComponent<SpawnArea>();
        // Local x is 3*(i-2): i = 1, 2, 3 give -3, 0, 3, so under SpawnArea the points land at
        // (-3,0,30), (0,0,30) and (3,0,30).
        for (int i = 1; i <= 3; i++)
        {
            Object3D("MobPoint" + i, area.transform, new Vector3(3 * (i - 2), 0, 0)).AddComponent<SpawnPoint>();
        }
    }

    /// <summary>
    /// On the way from SpawnPoint1 to the player's start, farther from it than NewAI's NoticeDistance,
    /// so that a zombie from there reaches the bystander before it goes for the player.
    /// </summary>
    static void BuildBystander()
    {
        var go = Object3D("Bystander", null, new Vector3(8, 0, 10));
        Trigger(go, new Vector3(3, 2, 3));
        go.AddComponent<NavMeshAgent>();
        var agent = go.AddComponent<AI_Agent_Neutral>();
        // A Hips child one unit up serves as the agent's root_bone.
        agent.root_bone = Object3D("Hips", go.transform, new Vector3(0, 1, 0));
    }

    #endregion

    #region UI

    static void BuildUI(GameObject player)
    {
        // One canvas holds the HUD and all level panels; the loader and the dialogue get canvases
        // of their own.
        var canvas = UIExtensions.BuildCanvas("UI");
        var manager = canvas.gameObject.AddComponent<UIManager>();

        manager.InGameUI = Rect(canvas, "InGameUI").gameObject;
        var hud = manager.InGameUI.transform;
        // UIData sits on the HUD root and collects the HUD widgets built below; Player is the
        // Agent_Human from the rig's camera.
        var data = hud.gameObject.AddComponent<UIData>();
        data.Player = player.GetComponentInChildren<Agent_Human>();
        data.HealthIcon = Rect(hud, "HealthIcon").AddImage(Color.white, Assets.NewSVG("Health")).GetComponent<SVGImage>();
        data.Health = Text(hud, "Health", "100");
        data.XPSlider = Rect(hud, "XPSlider").AddSlider(0, 1, 0, false).GetComponent<Slider>();
        data.Level = Text(hud, "Level", "1");
        data.ClipSize = Text(hud, "ClipSize", "");
        data.Ammo = Text(hud, "Ammo", "");
        data.Clip = Rect(hud, "Clip").AddSlider(0, 1, 0, false).GetComponent<Slider>();
        // The lambdas read data.Player when clicked, not when built, so they act on whatever
        // Player holds at click time.
        data.FireButton_Right = Button(hud, "Fire", "<Fire>", () => data.Player.CurrentWeapon.Shoot());
        Button(hud, "SwitchWeapon", "<->", () => data.Player.SwitchWeapon());
        // Medkit and Grenades hold the button's TextMeshProUGUI label, the +1 text, rather than
        // the button.
        data.Medkit = Button(hud, "Medkit", "+1", () => data.Player.Medkit.Shoot()).GetComponentInChildren<TextMeshProUGUI>();
        data.Grenades = Button(hud, "Grenade", "+1", () => data.Player.Grenade.Shoot()).GetComponentInChildren<TextMeshProUGUI>();
        // Pause goes through a Dispather signal rather than calling UIManager directly.
        Button(hud, "PauseButton", "||", () => Dispatch(Signal.P_Pause));
        BuildJoystick(hud, "MoveJoystick", Joystick.JoystickType.Movement);
        BuildJoystick(hud, "LookJoystick", Joystick.JoystickType.Look);
        manager.RadarUI = Rect(canvas, "RadarUI").gameObject;

        BuildPrompt(canvas);
        BuildMessageBox(canvas);
        BuildDialogue();
        BuildPause(canvas, manager);
        // The radar camera is found by the child name set in BuildPlayer; Transform.Find returns
        // null on a mismatch, and .gameObject would then throw.
        BuildSettings(canvas, manager, data.FireButton_Right, player.transform.Find("RadarCamera").gameObject);
        BuildStatistics(canvas, manager);
        // These three are plain inactive panels with no content.
        manager.GameOver = Panel(canvas, "GameOver");
        manager.LevelComplete = Panel(canvas, "LevelComplete");
        manager.EndGame = Panel(canvas, "EndGame");

        // Added last, so it is the bottom sibling and is drawn over the rest of this canvas; it is
        // left active and fully black.
        Rect(canvas, "Blackout").AddImage(Color.black, (Sprite)null);
        BuildLoader();
    }

    /// <summary>
    /// PlayServices finds "Loader" and takes its first child: a panel with Text, Slider and Tips.
    /// </summary>
    static void BuildLoader()
    {
        // Unlike the menu's loader, PlayServices goes on the Loader canvas itself.
        var loader = UIExtensions.BuildCanvas("Loader");
        loader.gameObject.AddComponent<PlayServices>();
        var panel = Rect(loader, "Panel").AddImage(new Color(0, 0, 0, 0.75f), (Sprite)null);
        Text(panel, "Text", "<Loading>").gameObject.AddComponent<LocalizeUIText>();
        Rect(panel, "Slider").AddSlider(0, 1, 0, false);
        Text(panel, "Tips", "<TipMove>").gameObject.AddComponent<LocalizeUIText>();
        // The panel starts hidden; its Text and Tips keys get LocalizeUIText.
        panel.gameObject.SetActive(false);
    }

    static void BuildJoystick(Transform parent, string name, Joystick.JoystickType type)
    {
        // A quarter-opaque white image carries the Joystick; ControllerType chooses movement or
        // look.
        var joystick = Rect(parent, name).AddImage(new Color(1, 1, 1, 0.25f), (Sprite)null).gameObject.AddComponent<Joystick>();
        joystick.ControllerType = type;
    }

    static void BuildPrompt(Transform canvas)
    {
        // InteractionManager lives on its own root object but points into the canvas: the prompt's
        // Button, the label inside it, and a half-transparent Fill image that is a child of the
        // prompt.
        var manager = new GameObject("InteractionManager").AddComponent<InteractionManager>();
        var prompt = Rect(canvas, "InteractionPrompt").AddButton("", null, null);
        manager.Prompt = prompt.GetComponent<Button>();
        manager.Text = prompt.GetComponentInChildren<TextMeshProUGUI>();
        manager.Fill = Rect(prompt, "Fill").AddImage(new Color(1, 1, 1, 0.5f), (Sprite)null).GetComponent<Image>();
    }

    static void BuildMessageBox(Transform canvas)
    {
        // MessageBox is a root object; its Handler and BigMessage panels sit on the canvas and
        // start inactive, because Panel deactivates them.
        var box = new GameObject("MessageBox").AddComponent<MessageBox>();
        box.Handler = Panel(canvas, "MessageHandler");
        box.UI = Text(box.Handler.transform, "MessageText", "");
        // The three status icons share the handler and differ only in color and SVG.
        box.Info = Rect(box.Handler.transform, "InfoIcon").AddImage(Color.white, Assets.NewSVG("Info")).gameObject;
        box.Warning = Rect(box.Handler.transform, "WarningIcon").AddImage(Color.yellow, Assets.NewSVG("Warning")).gameObject;
        box.Done = Rect(box.Handler.transform, "DoneIcon").AddImage(Color.green, Assets.NewSVG("Done")).gameObject;
        box.BigMessage = Panel(canvas, "BigMessage");
        box.BigMessageText = Text(box.BigMessage.transform, "BigMessageText", "");
    }

    static void BuildDialogue()
    {
        // Dialogue outlives its scene, so its panel lives in its own canvas and goes along.
        var root = UIExtensions.BuildCanvas("Dialogue");
        var dialogue = root.gameObject.AddComponent<Dialogue>();
        dialogue.DualogueObject = Panel(root, "DialoguePanel");
        var panel = dialogue.DualogueObject.transform;
        dialogue.ActorIamge = Rect(panel, "ActorImage").AddImage(Color.white, (Sprite)null).GetComponent<Image>();
        dialogue.ActorName = Text(panel, "ActorName", "");
        dialogue.Message = Text(panel, "Message", "");
        // The buttons look up the Dialogue singleton on each click instead of capturing dialogue;
        // OK and Next both call OK().
        dialogue.OkButton = Button(panel, "DialogueOK", "<OK>", () => Singleton<Dialogue>.GetInstance().OK());
        dialogue.NextButton = Button(panel, "DialogueNext", "<Next>", () => Singleton<Dialogue>.GetInstance().OK());
        dialogue.SkipButton = Button(panel, "DialogueSkip", "<Skip>", () => Singleton<Dialogue>.GetInstance().Skip());
        // Entry i gets the Actors value whose number is i, so this list's order has to follow
        // those numbers; each actor's sprite is a blank named after that enum value.
        string[] names = { "Sarah", "Sarah", "Sarah", "Sarah", "Dr. Higgs", "Koby Parker", "", "Brian Jones", "John Dorian" };
        for (int i = 0; i < names.Length; i++)
        {
            var actor = new Dialogue.Actor();
            actor.ActorID = (Dialogue.Actors)i;
            actor.ActorName = names[i];
            actor.ActorSprite = Assets.NewSprite(actor.ActorID.ToString());
            dialogue.ActorList.Add(actor);
        }
    }

    static void BuildPause(Transform canvas, UIManager manager)
    {
        manager.Pause = Panel(canvas, "Pause");
        var pause = manager.Pause.transform;
        // Resume and Settings only dispatch signals; Abort hides the pause panel itself, then
        // reports the abort to RuntimeUIManager.
        Button(pause, "Resume", "<Resume>", () => Dispatch(Signal.P_Release));
        Button(pause, "SettingsButton", "<Settings>", () => Dispatch(Signal.P_Settings));
        Button(pause, "Abort", "<Exit>", () => { manager._PauseHide(); Singleton<RuntimeUIManager>.GetInstance().LevelAborted(); });
    }

    /// <summary>
    /// Settings clones a row per entry from the templates inside its container.
    /// </summary>
    static void BuildSettings(Transform canvas, UIManager manager, GameObject fireButton, GameObject radarCamera)
    {
        manager.Settings = Panel(canvas, "Settings");
        var panel = manager.Settings.transform;
        var settings = panel.gameObject.AddComponent<Settings>();
        var rows = panel.BuildRect("Rows", new Vector4(0, 1, 1, 1), UIStyleDefault.ZeroOffset);
        settings.panel = rows.gameObject.AddComponent<UpdatePanelSize>();
        // RowTemplate holds Name, Slider and Toggle children; DividerTemplate below holds only
        // Name.
        var row = rows.BuildRect("RowTemplate", new Vector4(0, 1, 1, 1), new Vector4(0, 0, -40, 0));
        Text(row, "Name", "");
        Rect(row, "Slider").AddSlider();
        Rect(row, "Toggle").AddCheckbox();
        settings.RowTemplate = row.gameObject;
        var divider = rows.BuildRect("DividerTemplate", new Vector4(0, 1, 1, 1), new Vector4(0, 0, -40, 0));
        Text(divider, "Name", "");
        settings.DividerTemplate = divider.gameObject;
        // The fire button and radar camera are passed in from BuildUI, so Settings holds the same
        // objects the HUD and the rig use.
        settings.FireButton_Right = fireButton;
        settings.RadarCamera = radarCamera;
        Button(panel, "SettingsClose", "<Close>", () => Dispatch(Signal.P_Settings_Close));
    }

    /// <summary>
    /// The results screen: each figure and star is shown in turn once it is enabled.
    /// </summary>
    static void BuildStatistics(Transform canvas, UIManager manager)
    {
        manager.Statistics = Panel(canvas, "Statistics");
        var panel = manager.Statistics.transform;
        var stats = panel.gameObject.AddComponent<Statistic_Loader>();
        // Each figure text starts hidden; Hidden returns the same text, so deactivating and
        // assigning take one line.
        stats.Time = Hidden(Text(panel, "Time", ""));
        stats.Shots = Hidden(Text(panel, "Shots", ""));
        stats.Accuracy = Hidden(Text(panel, "Accuracy", ""));
        stats.Kills = Hidden(Text(panel, "Kills", ""));
        stats.Headshots = Hidden(Text(panel, "Headshots", ""));
        stats.Legshots = Hidden(Text(panel, "Legshots", ""));
        stats.Armshots = Hidden(Text(panel, "Armshots", ""));
        stats.XP = Hidden(Text(panel, "XP", ""));
        stats.TopText = Hidden(Text(panel, "TopText", ""));
        stats.BottomText = Hidden(Text(panel, "BottomText", ""));
        stats.StarsHolder = Panel(panel, "Stars");
        var stars = stats.StarsHolder.transform;
        var star = Assets.NewSVG("Star");
        // All stars share one SVG; the black ones stay active, while the yellow stars and
        // explosions are deactivated below.
        stats.BlackStar1 = Rect(stars, "BlackStar1").AddImage(Color.black, star).gameObject;
        stats.BlackStar2 = Rect(stars, "BlackStar2").AddImage(Color.black, star).gameObject;
        stats.BlackStar3 = Rect(stars, "BlackStar3").AddImage(Color.black, star).gameObject;
        stats.YellowStar1 = Rect(stars, "YellowStar1").AddImage(UIStyleDefault.Main, star).gameObject;
        stats.YellowStar2 = Rect(stars, "YellowStar2").AddImage(UIStyleDefault.Main, star).gameObject;
        stats.YellowStar3 = Rect(stars, "YellowStar3").AddImage(UIStyleDefault.Main, star).gameObject;
        stats.Explosion1 = Rect(stars, "Explosion1").gameObject;
        stats.Explosion2 = Rect(stars, "Explosion2").gameObject;
        stats.Explosion3 = Rect(stars, "Explosion3").gameObject;
        foreach (var go in new[] { stats.YellowStar1, stats.YellowStar2, stats.YellowStar3, stats.Explosion1, stats.Explosion2, stats.Explosion3 })
        {
            go.SetActive(false);
        }
        // The whole star row starts hidden as well, so no star shows until StarsHolder is enabled.
        stats.StarsHolder.SetActive(false);
    }

    #endregion

    #region Helpers

    /// <summary>
    /// A blank object at a position in its parent.
    /// </summary>
    static GameObject Object3D(string name, Transform parent, Vector3 position)
    {
        var go = new GameObject(name);
        // Parented only when a parent is given; localPosition is set after SetParent, so it is
        // relative to the parent, or is the world position for a root.
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = position;
        return go;
    }

    static void Trigger(GameObject go, Vector3 size)
    {
        // Centered on the object; as a trigger it reports overlaps instead of blocking movement.
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
    }

    static Transform Rect(Transform parent, string name)
    {
        // A rect that fills its parent with zero offset; every UI element in this class starts
        // from it.
        return parent.BuildRect(name, UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset);
    }

    /// <summary>
    /// An inactive panel.
    /// </summary>
    static GameObject Panel(Transform parent, string name)
    {
        // A 75% black image, deactivated before it is returned.
        var go = Rect(parent, name).AddImage(new Color(0, 0, 0, 0.75f), (Sprite)null).gameObject;
        go.SetActive(false);
        return go;
    }

    static TextMeshProUGUI Text(Transform parent, string name, string text)
    {
        return Rect(parent, name).AddText(text).GetComponent<TextMeshProUGUI>();
    }

    static TextMeshProUGUI Hidden(TextMeshProUGUI text)
    {
        text.gameObject.SetActive(false);
        return text;
    }

    /// <summary>
    /// A button whose label key LocalizeUIText translates on Awake.
    /// </summary>
    static GameObject Button(Transform parent, string name, string key, UnityAction onClick)
    {
        var t = Rect(parent, name).AddButton(key, null, onClick);
        // Only keys starting with < get LocalizeUIText: <Fire> and <-> do, while || and +1 stay as
        // written. AddButton must create a child named Text, or Find returns null and this line
        // throws.
        if (key.StartsWith("<")) t.Find("Text").gameObject.AddComponent<LocalizeUIText>();
        return t.gameObject;
    }

    static void Dispatch(Signal signal)
    {
        // The singleton is looked up on each dispatch, so Dispather only has to exist by click
        // time; MenuScene.Build creates it first.
        Singleton<Dispather>.GetInstance().Signal.Dispatch(signal);
    }

    #endregion
}
