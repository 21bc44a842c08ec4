// Stand-in for Unity's Scene: a loaded scene's name and build index.
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Unlike Unity's Scene, there is no path, isLoaded or IsValid here.
    /// </summary>
    public struct Scene
    {
        internal static readonly Scene DontDestroyOnLoad = new Scene("DontDestroyOnLoad", -1, -1);

        readonly string sceneName;
        readonly int index;
        internal readonly int handle;

        internal Scene(string name, int buildIndex, int handle)
        {
            sceneName = name;
            index = buildIndex;
            this.handle = handle;
        }

        public string name { get { return sceneName; } }
        public int buildIndex { get { return handle == 0 ? -1 : index; } }
    }
}
