/*
 * Holds inspector references to a leaderboard table, two title objects and five filter buttons:
 * today, week, all time, friends and global. Every method body here is empty, so calling the
 * public update and filter methods has no effect on the screen or on any state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Leaderboard_Manager : MonoBehaviour
{
    private const string D = "Leaderboard_Manager ";

    [SerializeField] private GameObject Table;
    [SerializeField] private GameObject TopPlayersTitle, TopArenaTitle;

    [SerializeField] private Button Today, Week, AllTime, Friends, Global;

    private void Awake()
    {
    }

    private void GetComponents()
    {
    }

    private void ResetTable()
    {
    }

    public void UpdatePlayersLeaderboard()
    {
    }

    private void OnPlayersLeaderBoardsLoaded()
    {
    }

    public void UpdateArenaLeaderboard()
    {
    }

    private void OnArenaLeaderBoardsLoaded()
    {
    }

    /// <summary>
    /// Takes a LeaderboardID, the same enum LoginManager uses to pick the PlayersTop or ArenaTop
    /// board.
    /// </summary>
    private void FillTable(LeaderboardID id)
    {
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "ArrangeTypeMemberModifiers")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UnusedMember.Local")]
    public void SetToday()
    {
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UnusedMember.Local")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "ArrangeTypeMemberModifiers")]
    public void SetWeek()
    {
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UnusedMember.Local")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "ArrangeTypeMemberModifiers")]
    public void SetAllTime()
    {
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "ArrangeTypeMemberModifiers")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UnusedMember.Local")]
    public void SetFriends()
    {
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UnusedMember.Local")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "ArrangeTypeMemberModifiers")]
    public void SetAllUsers()
    {
    }

    private void UpdateCurrentLeaderboard()
    {
    }
}
