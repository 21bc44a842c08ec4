/*
 * Switches between the in-game, pause and settings panels in response to Dispather signals
 * registered in Awake. Pausing freezes time through TimeController and resuming restores it. The
 * settings panel takes the place of the pause panel and hands control back to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject Settings;
    public GameObject Statistics;
    public GameObject GameOver;
    public GameObject LevelComplete;
    public GameObject Pause;
    public GameObject EndGame;
    public GameObject InGameUI;
    public GameObject RadarUI;

    private void Awake()
    {
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.P_Pause, _PauseShow);
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.P_Release, _PauseHide);
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.P_Settings, _SettingsShow);
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.P_Settings_Close, _SettingsHide);
    }

    /// <summary>
    /// go must have an Image component; it gets the icon of Levels_Manager's current level.
    /// </summary>
    public static void SetSprite(GameObject go)
    {
        go.GetComponent<Image>().sprite = Singleton<Levels_Manager>.GetInstance().currentLevel.Icon;
    }

    #region Button Callbacks

    public void _PauseShow()
    {
        // Pausing freezes time and hides the in-game and radar UI; _PauseHide undoes all three.
        FreezeTime();
        InGameUI.SetActive(false);
        RadarUI.SetActive(false);
        Pause.SetActive(true);
    }

    public void _PauseHide()
    {
        UnFreezeTime();
        InGameUI.SetActive(true);
        RadarUI.SetActive(true);
        Pause.SetActive(false);
    }

    /// <summary>
    /// The settings panel replaces the pause panel without changing time, so the game stays frozen
    /// while settings are open, and closing them returns to the pause panel.
    /// </summary>
    public void _SettingsShow()
    {
        Pause.SetActive(false);
        Settings.SetActive(true);
    }

    public void _SettingsHide()
    {
        Settings.SetActive(false);
        Pause.SetActive(true);
    }

    #endregion

    #region Generic Methods

    public void HideGameObject(GameObject toHide)
    {
        toHide.SetActive(false);
    }

    public void FreezeTime()
    {
        Singleton<TimeController>.GetInstance().SetTimeScale(0);
    }

    public void UnFreezeTime()
    {
        Singleton<TimeController>.GetInstance().SetTimeScale(1);
    }

    #endregion
}
