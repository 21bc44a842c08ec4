/*
 * Builds the menu scene from code. It first creates the Dispather and localization services that
 * the buttons rely on, then the level list and RuntimeUIManager with placeholder art, then the
 * loader and menu canvases. The bundle downloader is added only when an environment variable gives
 * its address. Menu buttons do not call panels directly: SignalButton dispatches a Signal through
 * the Dispather singleton, and angle-bracket keys are translated by LocalizeUIText. The level IDs
 * double as the scene names LevelScene.Build takes, and each level loads its script from the same
 * Scripts/ path.
 */
using System;
using System.Reflection;
using RalvoVel;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene 0: the game's services, the main menu panels, the level select, the login panel and the loader.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        // Created first; every SignalButton looks this singleton up when clicked.
        new GameObject("Dispather").AddComponent<Dispather>();
        new GameObject("LocalizationManager").AddComponent<LocalizationManager>();

        var levels = new GameObject("Levels_Manager").AddComponent<Levels_Manager>();
        // Level1 leads on to Level2, whose UnlockID is Level1; Arena1 is the only arena and has
        // neither link.
        levels.LevelDictionary.Add(NewLevel("Level1", false, "", "Level2"));
        levels.LevelDictionary.Add(NewLevel("Level2", false, "Level1", ""));
        levels.LevelDictionary.Add(NewLevel("Arena1", true, "", ""));
        // As Unity deserializes it: a serializable field is never null, so no level is current yet.
        levels.currentLevel = new Levels_Manager.Level();

        var runtimeUI = new GameObject("RuntimeUIManager").AddComponent<RuntimeUIManager>();
        // Blank art: every Sprite and SVGAsset field gets a placeholder named after the field.
        foreach (var field in typeof(RuntimeUIManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType == typeof(Sprite)) field.SetValue(runtimeUI, Assets.NewSprite(field.Name));
            if (field.FieldType == typeof(SVGAsset)) field.SetValue(runtimeUI, Assets.NewSVG(field.Name));
        }
        // Set after the loop, so the placeholder pass, which only fills Sprite and SVGAsset
        // fields, does not touch the font or the colors.
        runtimeUI.DefaultFont = Assets.NewFont("DefaultFont");
        runtimeUI.MainYellow = new Color(0.98039216f, 0.8627451f, 0.078431375f, 1f);
        runtimeUI.Green = new Color(0f, 0.8627451f, 0.078431375f, 1f);

        BuildLoader();
        BuildMenu();
        // Only a setting names the bundles' server, so the address written in the code is never called.
        string bundlesUrl = Environment.GetEnvironmentVariable("GAME_BUNDLES_URL");
        if (!string.IsNullOrEmpty(bundlesUrl)) BuildAssetBundles(bundlesUrl);
    }

    /// <summary>
    /// The bundle downloader, with its text and progress bar on a canvas of the menu's.
    /// </summary>
    static void BuildAssetBundles(string url)
    {
        var manager = new GameObject("AssetBundlesManager").AddComponent<AssetBundlesManager>();
        manager.adress = url;
        // A missing GAME_BUNDLES gives an empty list; empty entries are dropped, so "a,,b" yields
        // a and b.
        manager.bundles = (Environment.GetEnvironmentVariable("GAME_BUNDLES") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
        var panel = UIExtensions.BuildCanvas("AssetBundles");
        // The Text and Progress rects are children of that canvas.
        manager.text = Rect(panel, "Text").AddText("").GetComponent<TextMeshProUGUI>();
        manager.progressbar = Rect(panel, "Progress").AddSlider(0, 1, 0, false).GetComponent<Slider>();
    }

    static Levels_Manager.Level NewLevel(string id, bool isArena, string unlockID, string nextLevelID)
    {
        // SceneName equals the ID, and Name wraps it in angle brackets, e.g. Level1 becomes
        // <Level1>, the key form the button labels use.
        var level = new Levels_Manager.Level();
        level.ID = id;
        level.isArena = isArena;
        level.Icon = Assets.NewSprite(id);
        level.Name = "<" + id + ">";
        level.UnlockID = unlockID;
        level.NextLevelID = nextLevelID;
        level.SceneName = id;
        // The same Scripts/ path that LevelScene gives ScriptEditor for a scene of this name.
        level.BinaryGameDatAsset = Resources.Load<TextAsset>("Scripts/" + id);
        return level;
    }

    /// <summary>
    /// PlayServices finds "Loader" and takes its first child: a panel with Text, Slider and Tips.
    /// </summary>
    static void BuildLoader()
    {
        var playServices = new GameObject("PlayServices").AddComponent<PlayServices>();
        var loader = UIExtensions.BuildCanvas("Loader");
        // Here the Loader canvas is a child of the PlayServices object; the level loader puts
        // PlayServices on the canvas itself.
        loader.SetParent(playServices.transform);
        var panel = Rect(loader, "Panel").AddImage(new Color(0, 0, 0, 0.75f), (Sprite)null);
        Label(panel, "Text", "<Loading>");
        Rect(panel, "Slider").AddSlider(0, 1, 0, false);
        Label(panel, "Tips", "<TipMove>");
        // The panel starts hidden; Text and Tips are localized through Label.
        panel.gameObject.SetActive(false);
    }

    static void BuildMenu()
    {
        var canvas = UIExtensions.BuildCanvas("Menu");
        // UI_Control sits on the canvas root and receives the background, main, shop and weapon
        // roots built here.
        var ui = canvas.gameObject.AddComponent<UI_Control>();
        ui.Background = Rect(canvas, "Background").AddImage(Color.white, Assets.NewSprite("MenuBackground")).gameObject;
        ui.MainUI = Rect(canvas, "MainUI").gameObject;
        ui.ShopBackground = Rect(canvas, "ShopBackground").AddImage(Color.white, Assets.NewSprite("ShopBackground")).gameObject;
        ui.Weapon = Rect(canvas, "Weapon").gameObject;
        var main = ui.MainUI.transform;

        // Ten buttons in a vertical layout, each dispatching its own Signal; the keys are used
        // exactly as written.
        var buttons = Rect(main, "MenuButtons").AddVLayout(10, 10);
        SignalButton(buttons, "NewGameButton", "<NewGame>", Signal.MM_NewGame);
        SignalButton(buttons, "ContinueButton", "<Continue>", Signal.MM_Continue);
        SignalButton(buttons, "LevelsButton", "<Levels>", Signal.MM_LevelSelect);
        SignalButton(buttons, "ArenaButton", "<Arena>", Signal.MM_ArenaSelect);
        SignalButton(buttons, "ShopButton", "<Shop>", Signal.RTUI_OpenShop);
        SignalButton(buttons, "EquipButton", "<Eqipment>", Signal.RTUI_OpenEquip);
        SignalButton(buttons, "BuyCoinsButton", "<BuyConis>", Signal.S_BuyCoins);
        SignalButton(buttons, "OtherGamesButton", "<OtherGames>", Signal.MM_OtherGames);
        SignalButton(buttons, "PrivacyButton", "<Privacy>", Signal.MM_Privacy);
        SignalButton(buttons, "ExitButton", "<Exit>", Signal.MM_Exit);
        ui.MenuButtons = buttons.gameObject;

        ui.LevelSelect = Rect(main, "LevelSelect").AddImage(new Color(0, 0, 0, 0.75f), (Sprite)null).gameObject;
        var list = Rect(ui.LevelSelect.transform, "Levels").AddHLayout(10, 10);
        // ui.l receives the single template's Level component.
        ui.l = BuildLevelTemplate(list);
        SignalButton(ui.LevelSelect.transform, "LevelsBackButton", "<Back>", Signal.MM_HideLevelSelect);

        ui.GPG_Buttons = Rect(main, "GPG_Buttons").gameObject;
        BuildLogin(ui.GPG_Buttons.transform);

        ui.GPG_Info = Rect(main, "GPG_Info").AddImage(new Color(0, 0, 0, 0.75f), (Sprite)null).gameObject;
        Label(ui.GPG_Info.transform, "Text", "<GPGInfo>");
        // The lambda captures info, the same object as GPG_Info, and closes the panel by
        // deactivating it.
        var info = ui.GPG_Info;
        Button(ui.GPG_Info.transform, "InfoCloseButton", "<OK>", () => info.SetActive(false));
    }

    /// <summary>
    /// The level-select button UI_Control clones once per level.
    /// </summary>
    static Level BuildLevelTemplate(Transform parent)
    {
        // The Button shares the Image's object, so the icon and the click area coincide.
        var t = Rect(parent, "Level").AddImage(Color.white, (Sprite)null);
        t.gameObject.AddComponent<Button>();
        var level = t.gameObject.AddComponent<Level>();
        level.Icon = t.GetComponent<Image>();
        level.Name = Rect(t, "Name").AddText("").GetComponent<TextMeshProUGUI>();
        var stars = Rect(t, "Stars").AddHLayout(5, 0);
        var star = Assets.NewSVG("Star");
        // Exactly three star images, indexed 0 to 2 and named Star1 to Star3.
        level.Stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            level.Stars[i] = Rect(stars, "Star" + (i + 1)).AddImage(Color.yellow, star).gameObject;
        }
        level.Lock = Rect(t, "Lock").AddImage(Color.white, Assets.NewSVG("Lock")).gameObject;
        return level;
    }

    static void BuildLogin(Transform parent)
    {
        // LoginManager sits on GPG_Buttons itself and is handed each part built below.
        var login = parent.gameObject.AddComponent<LoginManager>();

        var userInfo = Rect(parent, "UserInfo").AddHLayout(10, 0);
        login.UserInfo = userInfo.gameObject;
        login.SizeUpdater = userInfo.gameObject.AddComponent<UpdatePanelSize>();
        var rank = Rect(userInfo, "RankIcon").AddVLayout(-20, 0);
        login.Icon = rank.gameObject.AddComponent<RankIcon>();
        var star = Assets.NewSVG("RankStar");
        // Five rank images named Rank1 to Rank5 share one SVG under the RankIcon's layout.
        for (int i = 1; i <= 5; i++)
        {
            Rect(rank, "Rank" + i).AddImage(Color.white, star);
        }
        login.PlayerName = Rect(userInfo, "PlayerName").AddText("").GetComponent<TextMeshProUGUI>();

        login.Login = Rect(parent, "Login").gameObject;
        login.LoginTip = Label(login.Login.transform, "LoginTip", "<LoginTip>").gameObject;
        login.LogoutTip = Label(login.Login.transform, "LogoutTip", "<LogoutTip>").gameObject;
        // Nothing in the game drives the sign-in panel: it stays hidden.
        login.Login.SetActive(false);

        // Achievements, Info and Reconnect dispatch signals; PlayersTop, Leaderboard and
        // RestorePurchases are plain localized labels.
        login.AchievementsButton = SignalButton(parent, "AchievementsButton", "<Achievements>", Signal.GPG_AchievementsShow);
        login.PlayersTop = Label(parent, "PlayersTop", "<PlayersTop>").gameObject;
        login.Leaderboard = Label(parent, "Leaderboard", "<Leaderboard>").gameObject;
        SignalButton(parent, "InfoButton", "<Info>", Signal.GPG_ShowInfo);
        login.ReconnectButton = SignalButton(parent, "ReconnectButton", "<Reconnect>", Signal.Reconnect);
        login.RestorePurchasesButton = Label(parent, "RestorePurchases", "<RestorePurchases>").gameObject;
    }

    static Transform Rect(Transform parent, string name)
    {
        // A rect that fills its parent with zero offset, the base of every menu element.
        return parent.BuildRect(name, UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset);
    }

    /// <summary>
    /// A text whose key LocalizeUIText translates on Awake.
    /// </summary>
    static Transform Label(Transform parent, string name, string key)
    {
        var t = Rect(parent, name).AddText(key);
        t.gameObject.AddComponent<LocalizeUIText>();
        return t;
    }

    static GameObject Button(Transform parent, string name, string key, UnityAction onClick)
    {
        var t = Rect(parent, name).AddButton(key, null, onClick);
        // Unlike LevelScene.Button, every label here is localized, whatever its key.
        t.Find("Text").gameObject.AddComponent<LocalizeUIText>();
        return t.gameObject;
    }

    static GameObject SignalButton(Transform parent, string name, string key, Signal signal)
    {
        // Each button captures its own signal, and the Dispather singleton is looked up again on
        // every click.
        return Button(parent, name, key, () => Singleton<Dispather>.GetInstance().Signal.Dispatch(signal));
    }
}
