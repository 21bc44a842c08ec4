/// <summary>
/// Names dispatched through ISignals. Prefixes: MM main menu, RTUI runtime screens, S shop, P pause,
/// E end of level, GPG and GS play services.
/// </summary>
public enum Signal
{
    MM_NewGame,
    MM_Continue,
    MM_LevelSelect,
    MM_ArenaSelect,
    MM_HideLevelSelect,
    MM_OtherGames,
    MM_Privacy,
    MM_Exit,

    RTUI_OpenShop,
    RTUI_OpenShopFromEquip,
    RTUI_CloseShop,
    RTUI_OpenEquip,
    RTUI_CloseEqip,
    RTUI_StartGame,

    S_BuyCoins,
    S_Exit,

    P_Pause,
    P_Release,
    P_Settings,
    P_Settings_Close,

    E_Menu,
    E_NextLevel,
    E_ReplayCheckpoint,
    E_ReplayLevel,

    GPG_ShowInfo,
    GPG_AchievementsShow,
    GS_AuthentificationDone,
    Reconnect
}
