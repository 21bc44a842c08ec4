// Stand-in for Unity's AudioMixerGroup: a named group of an AudioMixer.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        internal readonly string path;

        internal AudioMixerGroup(string name, string path, AudioMixer mixer)
        {
            this.name = name;
            this.path = path;
            audioMixer = mixer;
        }

        public AudioMixer audioMixer { get; private set; }
    }
}
