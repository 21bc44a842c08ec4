// Stand-in for Unity's AudioListener: the global pause and volume, hearing nothing.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }
}
