using System;
using UnityEngine;

/// <summary>
/// A local player, logged in from the start: the system user's name and an ID made once and kept in
/// PlayerPrefs.
/// </summary>
public class DummyPlayServices : Singleton<DummyPlayServices>, IPlayerServices
{
    private const string PlayerIDKey = "DummyPlayerID";

    private bool _connected;

    public event Action Disconnected;

    public bool ConnectedNow
    {
        get { return _connected; }
    }

    /// <summary>
    /// Nothing else signs in at start: LoginManager takes up a connection already live.
    /// </summary>
    private void InitOnAwake()
    {
        Login();
    }

    public void Login()
    {
        _connected = true;
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Logged in as ", GetPlayerName());
        Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.GS_AuthentificationDone);
    }

    public void Logout()
    {
        _connected = false;
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Logged out");
        if (Disconnected != null)
            Disconnected();
    }

    public void LoginLogout()
    {
        if (_connected)
            Logout();
        else
            Login();
    }

    public string GetPlayerName()
    {
        return Environment.UserName;
    }

    public string GetPlayerID()
    {
        string id = PlayerPrefs.GetString(PlayerIDKey, string.Empty);
        if (id.Length == 0)
        {
            id = Guid.NewGuid().ToString();
            PlayerPrefs.SetString(PlayerIDKey, id);
            PlayerPrefs.Save();
        }
        return id;
    }

    public void ShowAchievements()
    {
        foreach (AchievementListZD2 achievement in Enum.GetValues(typeof(AchievementListZD2)))
            Singleton<Dispather>.GetInstance().Logger.WriteLog("Achievement ", achievement);
    }
}
