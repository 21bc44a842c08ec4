// Stand-in for Unity's AudioListener: the global pause, hearing nothing.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }
}
