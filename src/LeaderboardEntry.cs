// Ignore Spelling: Leaderboard

public class LeaderboardEntry
{
    /// <summary>
    /// Display name shown for a leaderboard entry.
    /// </summary>
    public string Name;
    /// <summary>
    /// Kept as long so large scores do not overflow.
    /// </summary>
    public long Score;
}
