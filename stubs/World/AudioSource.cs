// Stand-in for Unity's AudioSource: plays nothing but keeps its settings and whether it is playing.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private float _volume = 1f;
        [SerializeField] private bool _loop;
        [SerializeField] private AudioMixerGroup _output;
        [SerializeField] private float _spatialBlend;
        private bool playing;
        private float endTime;
        private float oneShotEndTime;

        public AudioClip clip { get { return _clip; } set { _clip = value; } }
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
        public bool loop { get { return _loop; } set { _loop = value; } }
        public AudioMixerGroup outputAudioMixerGroup { get { return _output; } set { _output = value; } }
        public float spatialBlend { get { return _spatialBlend; } set { _spatialBlend = Mathf.Clamp01(value); } }
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }

        /// <summary>The play position Play starts from, in seconds.</summary>
        public float time { get; set; }

        /// <summary>From Play until Stop (a clip without loop ends after its remaining length), or while a one-shot lasts.</summary>
        public bool isPlaying
        {
            get { return (playing && (_loop || Time.unscaledTime < endTime)) || Time.unscaledTime < oneShotEndTime; }
        }

        public void Play()
        {
            playing = true;
            endTime = Time.unscaledTime + (_clip != null ? _clip.length - time : 0f);
        }

        public void Stop()
        {
            playing = false;
            oneShotEndTime = 0f;
            time = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                oneShotEndTime = Mathf.Max(oneShotEndTime, Time.unscaledTime + clip.length);
            }
        }
    }
}
