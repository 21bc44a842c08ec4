/// <summary>
/// Three achievements, which DummyPlayServices.ShowAchievements logs in declared order.
/// </summary>
public enum AchievementListZD2
{
    achievement_headshot,
    achievement_break_it,
    achievement_stay_away
}
