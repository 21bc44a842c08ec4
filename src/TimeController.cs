using UnityEngine;

public class TimeController : Singleton<TimeController>
{
    /// <summary>
    /// With pauseAudio, audio is paused while the scale is 0 (the pause menu); dialogues and windows
    /// pass false and keep their sounds.
    /// </summary>
    public void SetTimeScale(float scale, bool pauseAudio = true)
    {
        Time.timeScale = scale;
        if (pauseAudio)
            AudioListener.pause = scale == 0;
    }
}
