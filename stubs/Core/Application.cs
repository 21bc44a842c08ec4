// Stand-in for Unity's Application: language from the environment, data folder, URLs, quitting; the build cannot be vouched for.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Every address OpenURL was asked to open, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static event Action quitting;

        /// <summary>From LC_ALL, else LANG ("ru_RU.UTF-8" is Russian); unset, "C" or "POSIX" is English; any other language is Unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(v)) v = Environment.GetEnvironmentVariable("LANG");
                if (string.IsNullOrEmpty(v) || v == "C" || v.StartsWith("C.") || v == "POSIX") return SystemLanguage.English;
                string code = v.Split('_', '.', '@', '-')[0].ToLowerInvariant();
                return code == "en" ? SystemLanguage.English : code == "ru" ? SystemLanguage.Russian : SystemLanguage.Unknown;
            }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool genuineCheckAvailable { get { return true; } }
        /// <summary>False, fixed: the stand-in cannot vouch for the build.</summary>
        public static bool genuine { get { return false; } }

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>Sends OnApplicationQuit, raises quitting, saves PlayerPrefs and asks the host's loop to end.</summary>
        public static void Quit()
        {
            if (EngineLoop.QuitRequested) return;
            EngineLoop.QuitRequested = true;
            foreach (GameObject g in Life.SceneObjects())
                if (g.activeInHierarchy) Messages.Send(new[] { g }, "OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
            quitting?.Invoke();
            PlayerPrefs.Save();
        }
    }
}
