/*
 * Plays a looping 2D music clip through the mixer group named Music, optionally from a random
 * position and with a fade-in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Audio;

public class BackgroundMusicPlayer : MonoBehaviour
{
    public AudioClip Music;
    public bool RandomStart;
    public bool FadeIn;

    IEnumerator Start()
    {
        List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        groups.AddRange(Resources.FindObjectsOfTypeAll<AudioMixerGroup>());
        AudioSource Source = gameObject.AddComponent<AudioSource>();
        // The search covers all loaded mixer groups. If none is named Music, Find returns null and
        // the source plays straight to the listener.
        Source.outputAudioMixerGroup = groups.Find(query => query.name == "Music");
        Source.clip = Music;
        Source.spatialBlend = 0;
        Source.bypassEffects = true;
        Source.bypassListenerEffects = true;
        Source.bypassReverbZones = true;
        if(RandomStart) Source.time = UnityEngine.Random.Range(0, Source.clip.length);
        Source.loop = true;
        Source.volume = (FadeIn ? 0 : 1);
        Source.Play();
        yield return new WaitForSeconds(0.5f);
        if (FadeIn)
        {
            while (Source.volume < 1)
            {
                // Volume rises by a third per second, reaching full after about three seconds.
                // Because this uses scaled time, the fade stalls while Time.timeScale is 0.
                Source.volume += Time.deltaTime / 3;
                yield return null;
            }
        }
    }
}
