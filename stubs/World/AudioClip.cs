// Stand-in for Unity's AudioClip: a named sound of a given length, no samples.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        private int samples;
        private int frequency;

        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }
}
