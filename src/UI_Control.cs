/*
 * Builds and drives the main menu UI. On Awake it creates one level-select entry per level known
 * to Levels_Manager, sets which UI layers start visible, and registers handlers with the Dispather
 * signal hub. From then on the class acts only in response to those signals. Each handler either
 * toggles its own layer GameObjects or passes the request to Levels_Manager, the shop or
 * RuntimeMonoUI. The shop and equip screens are built only once the shop reports it has loaded, so
 * the shop is initialised on first use.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Control : MonoBehaviour {


    [Header("Level Select")]
    public Level l;

    //used to display all the levels inside level select
    List<Level> LevelsList = new List<Level>();

    [Header("UI Layers")]
    public GameObject MainUI;
    public GameObject Background;
    public GameObject MenuButtons;
    public GameObject LevelSelect;
    public GameObject GPG_Buttons;
    public GameObject GPG_Info;
    public GameObject ShopBackground;

    //EQUIP UI layers
    public GameObject Weapon;

    private void Awake()
    {
        // Runs before the layers are set and the listeners are added, so the level entries exist
        // before any level-select signal can call Show.
        LoadLevelsData();

        //Show main menu	
        MainUI.SetActive(true);
        Background.SetActive(true);

        MenuButtons.SetActive(true);
        LevelSelect.SetActive(false);
        GPG_Buttons.SetActive(true);
		GPG_Info.SetActive(false);

        ShopBackground.SetActive(false);

        //EQUIP UI Layers
        Weapon.SetActive(false);

        MainMenu();
    }

	/// <summary>
	/// Adds all main menu listeners
	/// </summary>
	void MainMenu()
    {
		// The RTUI_StartGame handler is attached only when New Game is pressed, so starting a game
		// first goes through the equip screen that LoadEquip opens.
		Singleton<Dispather>.GetInstance ().Signal.AddListener (Signal.MM_NewGame, () => 
		{
            Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.RTUI_StartGame, NewGame);
            LoadEquip();
          }
        );
		Singleton<Dispather>.GetInstance ().Signal.AddListener (Signal.MM_Continue, Continue);
		Singleton<Dispather>.GetInstance ().Signal.AddListener (Signal.MM_LevelSelect, ShowLevels);
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.MM_ArenaSelect, ShowArenas);
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.MM_HideLevelSelect, HideLevels);

		Singleton<Dispather>.GetInstance ().Signal.AddListener (Signal.RTUI_OpenShop, LoadShop);
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.RTUI_OpenEquip, LoadEquip);
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.RTUI_OpenShopFromEquip, LoadEquipShop);

        Singleton<Dispather>.GetInstance().Signal.RemoveListener(Signal.RTUI_CloseShop, CloseShop);

        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.S_Exit, ExitShop);

        Singleton<Dispather> .GetInstance ().Signal.AddListener (Signal.MM_OtherGames, OtherGames);
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.MM_Exit, ApplicationExit);

		Singleton<Dispather> .GetInstance ().Signal.AddListener (Signal.GPG_ShowInfo, ShowGPG_Info);

        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.E_Menu, Menu);
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.E_ReplayCheckpoint, Replay);
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.E_ReplayLevel, ReplayFromStart);
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.E_NextLevel, LoadNextLevel);

        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.MM_Privacy, PrivacyPolicy);
    }

    void LoadShop()
    {
        // The analytics event is sent on every open, whether or not the shop still has to load.
        Singleton<Dispather>.GetInstance().Analytics.Send(AnalyticsEvents.Shop);

        if (!Singleton<Dispather>.GetInstance().Shop.Loaded)
        {
            // The handler is subscribed before Init is queued, so the completion event cannot fire
            // before anything is listening for it.
            Singleton<Dispather>.GetInstance().Shop.OnShopLoaded += () =>
            {
                Singleton<RuntimeUIManager>.GetInstance().AsyncCall(() =>
                {
                    // Creating the shop screen hides the main UI and shows the shop backdrop;
                    // ExitShop reverses both toggles.
                    RuntimeMonoUI.Create<RuntimeMonoUIShop>("Shop", null);
                    MainUI.SetActive(false);
                    ShopBackground.SetActive(true);
                });
            };

            Singleton<RuntimeUIManager>.GetInstance().AsyncCall(() => 
            {
                Singleton<Dispather>.GetInstance().Shop.Init();
            });
        }
        else
        {
            Singleton<RuntimeUIManager>.GetInstance().AsyncCall(() =>
            {
                RuntimeMonoUI.Create<RuntimeMonoUIShop>("Shop", null);
                MainUI.SetActive(false);
                ShopBackground.SetActive(true);
            });
        }
    }

    void CloseShop()
    {
        MainUI.SetActive(true);
        ShopBackground.SetActive(false);
    }

	#region Equip
    void LoadEquip()
    {
        Singleton<Dispather>.GetInstance().Analytics.Send(AnalyticsEvents.Equip);
        // Removes the close-shop hook that LoadEquipShop adds. After returning to equip once, a
        // later shop close no longer reopens equip.
        Singleton<Dispather>.GetInstance().Signal.RemoveListener(Signal.RTUI_CloseShop, LoadEquip);

        if (!Singleton<Dispather>.GetInstance().Shop.Loaded)
        {
            // Before the shop has loaded, the equip screen is created once it has; either way the
            // menu is left as it is.
            Singleton<Dispather>.GetInstance().Shop.OnShopLoaded += () =>
            {
                // On this path only the equip screen is created and no layer is toggled, unlike
                // the shop paths, which hide MainUI.
                Singleton<RuntimeUIManager>.GetInstance().AsyncCall(() =>
                {
                    RuntimeMonoUI.Create<RuintimeUIMonoEquip>("Equip", null);
                });
            };

            Singleton<RuntimeUIManager>.GetInstance().AsyncCall(() =>
            {
                Singleton<Dispather>.GetInstance().Shop.Init();
            });
        }
        else
        {
            Singleton<RuntimeUIManager>.GetInstance().AsyncCall(() =>
            {
                RuntimeMonoUI.Create<RuintimeUIMonoEquip>("Equip", null);
            });
        }
    }

    void LoadEquipShop()
    {
        Singleton <Dispather>.GetInstance().Analytics.Send(AnalyticsEvents.Equip);
        // Closing a shop opened from equip then runs LoadEquip, which brings the player back to
        // the equip screen and drops this hook again.
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.RTUI_CloseShop, LoadEquip);

        if (!Singleton<Dispather>.GetInstance().Shop.Loaded)
        {
            Singleton<Dispather>.GetInstance().Shop.OnShopLoaded += () =>
            {
                Singleton<RuntimeUIManager>.GetInstance().AsyncCall(() =>
                {
                    RuntimeMonoUI.Create<RuntimeMonoUIShop>("Shop", null);
                    MainUI.SetActive(false);
                    ShopBackground.SetActive(true);
                });
            };

            Singleton<RuntimeUIManager>.GetInstance().AsyncCall(() =>
            {
                Singleton<Dispather>.GetInstance().Shop.Init();
            });
        }
        else
        {
            Singleton<RuntimeUIManager>.GetInstance().AsyncCall(() =>
            {
                RuntimeMonoUI.Create<RuntimeMonoUIShop>("Shop", null);
                MainUI.SetActive(false);
                ShopBackground.SetActive(true);
            });
        }
    }
#endregion
    #region Levels

	#region Level Loading
	/// <summary>
	/// Sends data to level selection buttons, puts them in the LevelList, hide main level button
	/// </summary>
	void LoadLevelsData()
    {
        // With a null or empty dictionary no entries are made, and the template is still hidden
        // below.
        if (Singleton<Levels_Manager>.GetInstance ().LevelDictionary != null && Singleton<Levels_Manager>.GetInstance().LevelDictionary.Count > 0)
        {
            // Indexes the dictionary with keys from 0 to Count-1. For example, three entries give
            // three clones taking the IDs stored under keys 0, 1 and 2.
            for (int i = 0; i < Singleton<Levels_Manager>.GetInstance().LevelDictionary.Count; i++)
            {
                Level level = Instantiate(l.gameObject).GetComponent<Level>();
                // Clones go under the template's parent so they sit in the same container as the
                // template.
                level.gameObject.transform.SetParent(l.gameObject.transform.parent);
                // SetParent keeps the world transform by default, which can change local scale, so
                // the scale is reset to match the layout.
                level.gameObject.transform.localScale = Vector3.one;
                level.id = Singleton<Levels_Manager>.GetInstance().LevelDictionary[i].ID;
                // The id must be set before SetLevelData, which is called with no arguments.
                level.SetLevelData();
                LevelsList.Add(level);
            }
        }

        // The template stays inactive so it never appears among the real entries.
        l.gameObject.SetActive(false);
    }
	#endregion
	#region New, Continue, Select
    void NewGame()
    {
        Singleton<Levels_Manager>.GetInstance().NewGame();
    }

    void Continue()
    {
        Singleton<Levels_Manager>.GetInstance().Continue();
    }

    void ShowLevels()
    {
        Show(false);
    }
    void ShowArenas()
    {
        Show(true);
    }

    void HideLevels()
    {
        LevelSelect.SetActive(false);
    }

    /// <summary>
    /// Displays level in level select based off if they are an arena
    /// </summary>
    void Show(bool isArena)
    {
        // The info panel is closed so it does not overlap the list.
        GPG_Info.SetActive(false);
        // The container is hidden while entries are toggled and shown again at the end.
        LevelSelect.SetActive(false);
        //Loop through all levels and hide/show based on if they are arenas or not
        for (int i = 0; i < LevelsList.Count; i++)
        {
            // Each entry's arena flag is looked up through Levels_Manager by id. For example,
            // Show(true) leaves only arena levels active and Show(false) leaves only non-arena
            // levels active.
            if (Singleton<Levels_Manager>.GetInstance().GetLevelByID(LevelsList[i].id).isArena == isArena)
            {
                LevelsList[i].gameObject.SetActive(true);
            }
            else
            {
                LevelsList[i].gameObject.SetActive(false);
            }
        }
        LevelSelect.SetActive(true);
    }

    void ExitShop()
    {
        // Same toggles as CloseShop, reached through the S_Exit signal.
        MainUI.SetActive(true);
        ShopBackground.SetActive(false);
    }
    #endregion
    #endregion

    #region OtherGames
    void ShowGPG_Info()
    {
        GPG_Info.SetActive(true);
    }

    void OtherGames()
    {
        // Opens an external store page through the platform's URL handler.
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }
    void PrivacyPolicy()
    {
        // Opens the privacy policy page through the platform's URL handler.
        Application.OpenURL("http://studio.example/privacy-policy/");
    }

    #endregion
    #region Exit
    void ApplicationExit()
    {
        // The loader is shown before Quit. On platforms where Quit does nothing, the loader stays
        // up.
        Singleton<PlayServices>.GetInstance().ShowLoader("Application Exit");
        Application.Quit();
    }
    #endregion
    #region RuntimeCommands  
    /// <summary>
    /// The runtime commands below are thin relays from end-of-level signals to Levels_Manager. All
    /// level flow stays in that manager.
    /// </summary>
    void LoadNextLevel()
    {
        Singleton<Levels_Manager>.GetInstance().LoadNextLevel();
    }
    void Replay()
    {
        Singleton<Levels_Manager>.GetInstance().ReplayLastCheckpoint();
    }
    void ReplayFromStart()
    {
        Singleton<Levels_Manager>.GetInstance().ReplayFromStart();
    }
    void Menu()
    {
        Singleton<Levels_Manager>.GetInstance().LoadMenu();
    }
    #endregion
}
