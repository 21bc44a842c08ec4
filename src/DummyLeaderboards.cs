/*
 * Reports loading done by calling onLoaded at once and never calling onFailed. Scores are kept
 * only in memory, per board, in this instance.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Local boards: keeps the best score posted to each board.
/// </summary>
public class DummyLeaderboards : Singleton<DummyLeaderboards>, ILeaderboadrs
{
    private readonly Dictionary<LeaderboardID, long> _scores = new Dictionary<LeaderboardID, long>();

    public void LoadLeaderboards(Action onLoaded, Action onFailed)
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Leaderboards Loaded");
        if (onLoaded != null)
            onLoaded();
    }

    public long GetCurrentPlayerScore(LeaderboardID board)
    {
        long score;
        // A board that has never been posted to reads 0, so only positive scores are ever stored.
        _scores.TryGetValue(board, out score);
        return score;
    }

    public void PostScore(long score, LeaderboardID board)
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Post ", score, " to ", board);
        if (score > GetCurrentPlayerScore(board))
            _scores[board] = score;
    }
}
