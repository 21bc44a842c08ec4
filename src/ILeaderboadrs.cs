/*
 * Leaderboard contract over LeaderboardID boards: load with callbacks, read the player's score,
 * post a score.
 */
using System;

public interface ILeaderboadrs
{
    void LoadLeaderboards(Action onLoaded, Action onFailed);
    long GetCurrentPlayerScore(LeaderboardID board);
    void PostScore(long score, LeaderboardID board);
}
