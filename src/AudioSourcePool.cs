/*
 * Lazily grows a list of AudioSources on one GameObject, all routed to a single mixer group.
 * GetAudioSource reuses the first source that is not playing and adds a new component only when
 * every source is busy. Sources are never removed, so the pool grows to the largest number of
 * sounds played at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioSourcePool
{
    private List<AudioSource> audioSources;
    private GameObject parent;
    private AudioMixerGroup mixerGroup;

    public AudioSourcePool(GameObject parent, AudioMixerGroup mixerGroup)
    {
        audioSources = new List<AudioSource>();
        this.parent = parent;
        this.mixerGroup = mixerGroup;
    }

    public AudioSource GetAudioSource()
    {
        foreach (AudioSource audio in audioSources)
        {
            if (!audio.isPlaying)
            {
                return audio;
            }
        }

        AudioSource newSource = parent.AddComponent<AudioSource>();
        newSource.outputAudioMixerGroup = mixerGroup;
		newSource.dopplerLevel = 0;
        audioSources.Add(newSource);
        return newSource;
    }

    public AudioSource GetAudioSourceByClip(AudioClip clip)
    {
        foreach (AudioSource audio in audioSources)
        {
            // Matches on the assigned clip whether or not the source is playing; reused sources
            // keep their last clip, so this returns the first source still holding the clip, or
            // null if there is none.
            if (audio.clip == clip)
            {
                return audio;
            }
        }

        return null;
    }

    public void StopAllAudioSources()
    {
        foreach (var audio in audioSources)
        {
            if (audio.isPlaying)
            {
                audio.Stop();
            }
        }
    }
}
