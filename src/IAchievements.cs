/// <summary>
/// Contract for unlocking achievements, singly by AchievementListZD2 value or through
/// UnlockAchievements.
/// </summary>
public interface IAchievements
{
    void UnlockAchievements();
    void UnlockAchievement(AchievementListZD2 achievement);
}
