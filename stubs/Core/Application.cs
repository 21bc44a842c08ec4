// Stand-in for Unity's Application: language from the environment, data folder, URLs, quitting; the build cannot be vouched for.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static readonly Dictionary<string, SystemLanguage> languages = new Dictionary<string, SystemLanguage>
        {
            { "af", SystemLanguage.Afrikaans }, { "ar", SystemLanguage.Arabic }, { "eu", SystemLanguage.Basque },
            { "be", SystemLanguage.Belarusian }, { "bg", SystemLanguage.Bulgarian }, { "ca", SystemLanguage.Catalan },
            { "zh", SystemLanguage.ChineseSimplified }, { "cs", SystemLanguage.Czech }, { "da", SystemLanguage.Danish },
            { "nl", SystemLanguage.Dutch }, { "en", SystemLanguage.English }, { "et", SystemLanguage.Estonian },
            { "fo", SystemLanguage.Faroese }, { "fi", SystemLanguage.Finnish }, { "fr", SystemLanguage.French },
            { "de", SystemLanguage.German }, { "el", SystemLanguage.Greek }, { "he", SystemLanguage.Hebrew },
            { "hu", SystemLanguage.Hungarian }, { "is", SystemLanguage.Icelandic }, { "id", SystemLanguage.Indonesian },
            { "it", SystemLanguage.Italian }, { "ja", SystemLanguage.Japanese }, { "ko", SystemLanguage.Korean },
            { "lv", SystemLanguage.Latvian }, { "lt", SystemLanguage.Lithuanian }, { "nb", SystemLanguage.Norwegian },
            { "no", SystemLanguage.Norwegian }, { "pl", SystemLanguage.Polish }, { "pt", SystemLanguage.Portuguese },
            { "ro", SystemLanguage.Romanian }, { "ru", SystemLanguage.Russian }, { "sh", SystemLanguage.SerboCroatian },
            { "sk", SystemLanguage.Slovak }, { "sl", SystemLanguage.Slovenian }, { "es", SystemLanguage.Spanish },
            { "sv", SystemLanguage.Swedish }, { "th", SystemLanguage.Thai }, { "tr", SystemLanguage.Turkish },
            { "uk", SystemLanguage.Ukrainian }, { "vi", SystemLanguage.Vietnamese }
        };

        /// <summary>Every address OpenURL was asked to open, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static event Action quitting;

        /// <summary>From LC_ALL, else LANG ("ru_RU.UTF-8" is Russian); unset, "C" or "POSIX" is English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(v)) v = Environment.GetEnvironmentVariable("LANG");
                if (string.IsNullOrEmpty(v) || v == "C" || v.StartsWith("C.") || v == "POSIX") return SystemLanguage.English;
                string code = v.Split('_', '.', '@', '-')[0].ToLowerInvariant();
                if (code == "zh" && (v.Contains("TW") || v.Contains("HK"))) return SystemLanguage.ChineseTraditional;
                return languages.TryGetValue(code, out SystemLanguage l) ? l : SystemLanguage.Unknown;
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
