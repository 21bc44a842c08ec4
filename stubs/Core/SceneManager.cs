// Stand-in for Unity's SceneManager: scenes in build order, each made by a builder the host adds; loads take effect at the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static Scene active = new Scene("", -1, 1);
        static int lastHandle = 1;
        static int pending = -1;

        /// <summary>Adds a scene at the next build index; its builder creates the scene's objects.</summary>
        public static void AddScene(string name, Action builder) { scenes.Add(new KeyValuePair<string, Action>(name, builder)); }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(scenes.FindIndex(s => s.Key == sceneName), sceneName); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(sceneBuildIndex, "#" + sceneBuildIndex); }

        static void LoadScene(int index, string asked)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pending = index;
        }

        /// <summary>Runs a load that is due: clears the old scene, runs the builder, then wakes its objects.</summary>
        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (GameObject g in Life.SceneObjects().Where(g => g.transform.parent == null && g.sceneRef.handle != Scene.DontDestroyOnLoad.handle).ToList())
                Life.DestroyNow(g);
            active = new Scene(scenes[index].Key, index, ++lastHandle);
            Life.Build(scenes[index].Value);
        }
    }
}
