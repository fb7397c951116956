/*
 * Plays named sound effects from an inspector list through an AudioSourcePool on the same
 * GameObject. Each public method finds entries by audioClipId and passes them to PlaySound or
 * StopSound. The pool is created in Start, so these methods depend on Start having run. If
 * idleLoopId is not null, that loop also starts there.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundEffectPlayer : MonoBehaviour
{
	/// <summary>
	/// Per-effect settings that are copied onto a pooled source each time it plays; soundRadius
	/// becomes maxDistance, and spatial becomes the 2D-to-3D blend.
	/// </summary>
	[System.Serializable]
	public class SoundEffectEntry
	{
		public AudioClip audioClip;
		public string audioClipId;
		
		[Range(0.0f, 1.0f)] 
		public float spatial;

		[Range(0.0f, 1.0f)] 
		public float soundVolume = 1;
		
		[Range(0.0f, 30.0f)] 
		public float soundRadius = 10;

		[Range(0.0f, 2.0f)] 
		public float pitch = 1;
	}
	
	public SoundEffectEntry[] soundEffects;

	public AudioMixerGroup mixerGroup;
	
	public string idleLoopId;

    AudioSource effectsAudioSource;

    AudioSourcePool pool;

	void Start() {
        pool = new AudioSourcePool(this.gameObject, mixerGroup);

        if (idleLoopId != null)
        {
            PlayLoopById(idleLoopId);
        }
	}

	public void PlaySoundById(string id) 
	{
	    
	    // Only the first entry with a matching id plays, and an unknown id does nothing.
	    foreach(var sound in soundEffects)
        {
            if(sound.audioClipId == id)
            {
                PlaySound(sound, false);
                return;
            }
        }
	}

	public void PlayLoopById(string id) 
	{
	    foreach(var sound in soundEffects)
        {
            if(sound.audioClipId == id)
            {
                PlaySound(sound, true);
                return;
            }
        }
	}
	
	public void StopSoundById(string id)
	{
	    // If several pooled sources hold this clip, only the first one in the pool is stopped.
	    foreach(var sound in soundEffects)
        {
            if(sound.audioClipId == id)
            {
                StopSound(sound.audioClip);
                return;
            }
        }
	}

    public void ToggleLoopById(string id)
    {
        // This loop does not return after a match, so every entry with the id is toggled.
        foreach(var sound in soundEffects)
        {
            if(sound.audioClipId == id)
            {
                // The toggle state comes from the first pooled source holding the clip: if it is
                // playing it stops; otherwise a looping sound starts on whichever source the pool
                // returns.
                AudioSource audio = pool.GetAudioSourceByClip(sound.audioClip);

                if (audio != null)
                {
                    if (audio.isPlaying)
                    {
                        audio.Stop();
                    }
                    else
                    {
                        PlaySound(sound, true);
                    }
                }
                else
                {
                    PlaySound(sound, true);
                }
            }
        }
    }

    public void StopAllSounds()
    {
        pool.StopAllAudioSources();
    }

    void PlaySound(SoundEffectEntry sound, bool isLooping)
    {
        // Every setting is reapplied because pooled sources keep whatever the previous sound left
        // on them.
        AudioSource audio = pool.GetAudioSource();
        audio.loop = isLooping;
        audio.spatialBlend = sound.spatial;
        audio.volume = sound.soundVolume;
        audio.maxDistance = sound.soundRadius;
        audio.clip = sound.audioClip;
        audio.pitch = sound.pitch;
        audio.Play();
    }


    void StopSound(AudioClip clip)
    {
        AudioSource audio = pool.GetAudioSourceByClip(clip);

        if (audio != null)
        {
            audio.Stop();
        }
    }
}
