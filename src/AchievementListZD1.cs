/// <summary>
/// Three achievement identifiers, valued 0 to 2 in declared order.
/// </summary>
public enum AchievementListZD1
{
    achievement_first_blood,
    achievement_survivor,
    achievement_sharpshooter
}
