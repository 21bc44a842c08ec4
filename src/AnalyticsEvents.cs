/// <summary>
/// Thirteen analytics event kinds, valued 0 to 12 in declared order.
/// </summary>
public enum AnalyticsEvents
{
    MainMenu,
    Level,
    Shop,
    Equip,
    Purchase,
    TryWeapon,
    GetCoins,
    GetGrenade,
    GetMedkit,
    ShowAd,
    ShowRewardedAd,
    ShowAdWarning,
    DoubleReward
}
