/*
 * Player sign-in contract: login state, a Disconnected event, player name and ID, and an
 * achievements view.
 */
using System;

public interface IPlayerServices
{
    event Action Disconnected;
    bool ConnectedNow { get; }
    void Login();
    void Logout();
    void LoginLogout();
    string GetPlayerName();
    string GetPlayerID();
    void ShowAchievements();
}
