/*
 * Plays named sound effects through a pool of AudioSources. Each soundEffects entry pairs a clip
 * with an id and its playback settings. The ById methods look entries up by id and pass them to
 * PlaySound, which takes a pooled source and configures it. Init must run first to build the pool.
 * Positional plays scale the volume by the distance to the player character.
 */
using UnityEngine;
using UnityEngine.Audio;

public class EpisodeControllerSounds : EpisodeControllerBase
{
	[System.Serializable]
	public class SoundEffectEntry
	{
		public AudioClip audioClip;
		public string audioClipId;
		[Range (0, 1)]
		public float spatial;
		[Range (0, 1)]
		public float soundVolume = 1;
		[Range (0, 30)]
		public float soundRadius = 10;
		[Range (0, 2)]
		public float pitch = 1;
	}
	public SoundEffectEntry[] soundEffects;
	public AudioMixerGroup mixerGroup;
	AudioSourcePool pool;

	public void Init ()
	{
		pool = new AudioSourcePool (gameObject, mixerGroup);
	}

	public void Launch ()
	{
	}

	public void PlaySoundById (string id)
	{
		foreach (var sound in soundEffects)
		{
			if (sound.audioClipId == id)
			{
				PlaySound (sound, false);
				break;
			}
		}
	}

	public void PlayLoopById (string id)
	{
		foreach (var sound in soundEffects)
		{
			if (sound.audioClipId == id)
			{
				PlaySound (sound, true);
				break;
			}
		}
	}

	public void StopSoundById (string id)
	{
		foreach (var sound in soundEffects)
		{
			if (sound.audioClipId == id)
			{
				// The sound is stopped by clip, not by id, so this stops whatever source the pool
				// returns for that clip, even one started by another entry with the same clip.
				StopSound (sound.audioClip);
				break;
			}
		}
	}

	public void ToggleLoopById (string id)
	{
		// There is no break here, so every entry with this id is toggled.
		foreach (var sound in soundEffects)
		{
			if (sound.audioClipId == id)
			{
				var source = pool.GetAudioSourceByClip (sound.audioClip);
				// If the pool has no source for the clip, the loop is started.
				if (source != null)
				{
					if (source.isPlaying)
					{
						source.Stop ();
					}
					else
					{
						PlaySound (sound, true);
					}
				}
				else
				{
					PlaySound (sound, true);
				}
			}
		}
	}

	public void PlayOneShot (AudioClip clip)
	{
		pool.GetAudioSource ().PlayOneShot (clip);
	}

	/// <summary>
	/// The falloff scales this play only; the shared entry keeps its volume.
	/// </summary>
	public void PlayOneShot (SoundEffectEntry sound, Vector3 position)
	{
		PlaySound (sound, false, GetVolumeFalloff (position, sound.soundRadius));
	}

	public void PlayLoop (SoundEffectEntry sound, Vector3 position)
	{
		PlaySound (sound, true, GetVolumeFalloff (position, sound.soundRadius));
	}

	public void StopAllSounds ()
	{
		pool.StopAllAudioSources ();
	}

	void PlaySound (SoundEffectEntry sound, bool isLooping, float falloff = 1)
	{
		var source = pool.GetAudioSource ();
		source.loop = isLooping;
		source.spatialBlend = sound.spatial;
		// Volume is the entry volume times falloff; for example, 0.8 × 0.5 gives 0.4.
		source.volume = sound.soundVolume * falloff;
		source.maxDistance = sound.soundRadius;
		source.clip = sound.audioClip;
		source.pitch = sound.pitch;
		source.Play ();
	}

	public void StopSound (AudioClip clip)
	{
		var source = pool.GetAudioSourceByClip (clip);
		if (source != null)
		{
			source.Stop ();
		}
	}

	float GetVolumeFalloff (Vector3 position, float radius)
	{
		var distance = Vector3.Distance (position, EpisodeController.instance.characters.playerCharacter.transform.position);
		// Sounds play at full volume within the radius, then fade linearly to zero at twice the
		// radius. With radius 10, a distance of 15 gives 1 − 5/10 = 0.5, and a distance of 25
		// gives −0.5, which is clamped to 0.
		return Mathf.Clamp01 (distance >= radius ? 1.0f - (distance - radius) / radius : 1);
	}
}
