// Stand-in for Unity's player loop: the host plays frames one by one, each advancing time by 1/30 s.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Set by Application.Quit; the host's loop ends on it.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>One frame: a due scene load, Starts, Updates, coroutines and invokes, physics, LateUpdates, destroys; then time advances.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            SceneManagement.SceneManager.LoadPending();
            foreach (MonoBehaviour m in Live())
                if (!m.started)
                {
                    m.started = true;
                    if (Messages.Call(m, "Start", null, false) is System.Collections.IEnumerator routine) m.StartCoroutine(routine);
                }
            foreach (MonoBehaviour m in Live()) if (m.started) Messages.Call(m, "Update", null, false);
            Coroutines.Run();
            Physics.StepFrame();
            foreach (MonoBehaviour m in Live()) if (m.started) Messages.Call(m, "LateUpdate", null, false);
            Life.DestroyPending();
            Time.scaledClock += (double)Time.timeScale / 30.0;
            Time.unscaledClock += 1.0 / 30.0;
        }

        /// <summary>The awake, enabled, active behaviours in creation order, each checked again just before its call.</summary>
        static System.Collections.Generic.IEnumerable<MonoBehaviour> Live()
        {
            foreach (MonoBehaviour m in Life.Behaviours.ToList())
                if (m.awoken && m.isActiveAndEnabled) yield return m;
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs round(seconds * 30) frames, so it ends even while Time.timeScale is 0.</summary>
        public static void RunSeconds(float seconds) { Run((int)Math.Round(seconds * 30f)); }
    }
}
