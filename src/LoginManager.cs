/*
 * Drives the sign-in panel. When enabled, it listens for the authentication-done signal and for
 * the services' Disconnected event. On connect it shows the player's name and info and stores the
 * services' player ID in the saved binary data. On disconnect it hides those panels and shows a
 * reconnect button. A separate handler reconciles the local XP and arena scores with the
 * leaderboards, then sets the rank icon from the XP it keeps.
 */
using TMPro;
using UnityEngine;
using JetBrains.Annotations;

public class LoginManager : MonoBehaviour
{
	public GameObject AchievementsButton;
	public GameObject PlayersTop;
	public GameObject UserInfo;
	public GameObject Leaderboard;

	[Space(10)]
	public GameObject Login;

	public GameObject LoginTip;
	public GameObject LogoutTip;

	public RankIcon Icon;
	public TextMeshProUGUI PlayerName;

	public UpdatePanelSize SizeUpdater;

	public GameObject ReconnectButton;
	public GameObject RestorePurchasesButton;
	/// <summary>
	/// Scores last read from or posted to the PlayersTop and ArenaTop boards, truncated to int.
	/// </summary>
	private int _playerScore = 0;
	private int _arenaScore = 0;

	private void OnDisable()
	{
		// The services outlive this panel, so their event must not keep calling it.
		Singleton<Dispather>.GetInstance().PlayerServices.Disconnected -= Disconnected;
	}

	private void OnEnable()
	{
        Singleton<StatisticsManager>.GetInstance ().time = 0;
		Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.GS_AuthentificationDone, Connected);
        Singleton<Dispather>.GetInstance().PlayerServices.Disconnected += Disconnected;
		// The auth-done signal may have fired before this panel was enabled, so a connection that
		// is already live is handled at once rather than waiting for the next signal.
		if (Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow)
		{
			Connected();
		}
		Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.GPG_AchievementsShow, ShowAchievements);
		ReconnectButton.SetActive(false);
	}

	private void LoginLogout()
	{
		Singleton<Dispather>.GetInstance().PlayerServices.LoginLogout();
	}

	private void ShowAchievements()
	{
		Singleton<Dispather>.GetInstance().PlayerServices.ShowAchievements();
	}

	private void Connected()
	{
		Singleton<Dispather>.GetInstance().Logger.WriteLog("Connected");
        ReconnectButton.SetActive(false);
        if (PlayerName != null) PlayerName.text = Singleton<Dispather>.GetInstance().PlayerServices.GetPlayerName();
        if (UserInfo != null) UserInfo.SetActive(true);
		if (SizeUpdater != null)
			SizeUpdater.SetTransform();
		var PlayerId = Singleton<Dispather>.GetInstance().PlayerServices.GetPlayerID();
		// The binary prefs are written only when the ID actually changed, so a reconnect with the
		// same account causes no save.
		if (PlayerBinaryDataManager.PlayerData.PlayerID != PlayerId)
		{
			PlayerBinaryDataManager.PlayerData.PlayerID = PlayerId;
			PlayerBinaryDataManager.SaveBinaryPrefs();
		}
		Singleton<Dispather>.GetInstance().Leaderboards.LoadLeaderboards(OnLeaderBoardsLoaded, OnLeaderBoardsFailed);
	}

	private void OnLeaderBoardsLoaded()
	{
        Singleton<PlayServices>.GetInstance().HideLoader();
		_playerScore = (int)Singleton<Dispather>.GetInstance().Leaderboards.GetCurrentPlayerScore(LeaderboardID.PlayersTop);
		_arenaScore = (int)Singleton<Dispather>.GetInstance().Leaderboards.GetCurrentPlayerScore(LeaderboardID.ArenaTop);
		Singleton<Dispather>.GetInstance().Leaderboards.PostScore(0, LeaderboardID.PlayersTop);
		Singleton<Dispather>.GetInstance().Leaderboards.PostScore(0, LeaderboardID.ArenaTop);
		// If either local value is higher, both local values are posted; otherwise both remote
		// values overwrite the local data. Example: local XP 500 and arena 10 against remote 400
		// and 20 posts 500 and 10, because XP alone is higher.
		if (PlayerBinaryDataManager.PlayerData.XP > _playerScore ||
			PlayerBinaryDataManager.PlayerData.Arena > _arenaScore)
		{
			_playerScore = PlayerBinaryDataManager.PlayerData.XP;
			_arenaScore = PlayerBinaryDataManager.PlayerData.Arena;
			Singleton<Dispather>.GetInstance().Leaderboards.PostScore(_playerScore, LeaderboardID.PlayersTop);
			Singleton<Dispather>.GetInstance().Leaderboards.PostScore(_arenaScore, LeaderboardID.ArenaTop);
		}
		else
		{
			PlayerBinaryDataManager.PlayerData.XP = _playerScore;
			PlayerBinaryDataManager.PlayerData.Arena = _arenaScore;
		}
		// The rank shown is the level derived from the reconciled XP, not from the arena score.
		if (Icon != null)
			Icon.Value = Singleton<StatisticsManager>.GetInstance().GetLevelByXP(_playerScore);
	}

	/// <summary>
	/// A failed leaderboard load logs the player out of the play services.
	/// </summary>
	private void OnLeaderBoardsFailed()
	{
		Singleton<Dispather>.GetInstance().PlayerServices.Logout();
	}

	private void Disconnected()
	{
        // Each optional panel is hidden only if assigned. ReconnectButton is used without a check
        // here and in OnEnable, so it must be assigned.
        if (AchievementsButton != null) AchievementsButton.SetActive(false);
        if (PlayersTop != null) PlayersTop.SetActive(false);
        if (UserInfo != null) UserInfo.SetActive(false);
        if (Leaderboard != null) Leaderboard.SetActive(false);
		ReconnectButton.SetActive(true);
	}
}
