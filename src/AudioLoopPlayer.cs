/*
 * Starts and stops the looping sound of the AudioSource on this object, for the script's
 * PlayLoop and StopLoop steps.
 */
using UnityEngine;

public class AudioLoopPlayer : MonoBehaviour
{
    public void Play()
    {
        AudioSource source = GetComponent<AudioSource>();
        source.loop = true;
        source.Play();
    }

    public void Stop()
    {
        GetComponent<AudioSource>().Stop();
    }
}
