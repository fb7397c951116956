/*
 * Crossfades looping music between two AudioSources on its GameObject. The volumeFader value v
 * gives source 0 a volume of v and source 1 a volume of 1−v, and muteFader scales both. Each
 * CrossFadeTrack loads the clip into the source at index, flips index, and toggles the fade
 * direction.
 */
using UnityEngine;
using UnityEngine.Audio;

public class CrossFader : MonoBehaviour {
	VolumeFader volumeFader;
	VolumeFader muteFader;
	AudioSource[] sources;
	AudioMixerGroup outputGroup;
	int index;

	public void Awake() {
		volumeFader = new VolumeFader();
		volumeFader.Volume = 0.0f;
		muteFader = new VolumeFader();
		muteFader.Volume = 1.0f;

		sources = new AudioSource[2];
		sources[0] = gameObject.AddComponent<AudioSource>();
		sources[0].loop = true;
		sources[0].reverbZoneMix = 0.0f;
		sources[1] = gameObject.AddComponent<AudioSource>();
		sources[1].loop = true;
		sources[1].reverbZoneMix = 0.0f;
	}

	public void Start() {
		sources[0].outputAudioMixerGroup = outputGroup;
		sources[1].outputAudioMixerGroup = outputGroup;
	}

	public void Update() {
		muteFader.OnUpdate();
		volumeFader.OnUpdate();

		// Volumes are written only while a fade or a mute runs and keep their last values when idle.
		if(volumeFader.Active || muteFader.Active) {
			sources[0].volume = muteFader.Volume * volumeFader.Volume;
			sources[1].volume = muteFader.Volume * (1.0f - volumeFader.Volume);
		}
	}

	public void CrossFadeTrack(AudioClip musicClip, float time, bool forceFromStart = false) {

		AudioSource source = sources[index];
		// An unchanged clip keeps playing from its current position unless forceFromStart is set.
		if(source.clip != musicClip || forceFromStart) {
			source.clip = musicClip;
			source.Play();
		}

		// Alternates between 0 and 1: |0−1| = 1 and |1−1| = 0.
		index = Mathf.Abs(index - 1);

		// On the first call the volume is 0 and the fader idle, so it fades in toward source 0,
		// which has just received the clip. The next call loads source 1 and fades out, which
		// raises source 1.
		volumeFader.ToggleFader(time);
	}

	public void Stop() {
		sources[0].Stop();
		sources[1].Stop();
	}

	public void UnMute(float time) {
		muteFader.FadeIn(time);
	}

	public void Mute(float time) {
		muteFader.FadeOut(time);
	}

	public void SetMixerGroup(AudioMixerGroup group) {
		outputGroup = group;
		sources[0].outputAudioMixerGroup = outputGroup;
		sources[1].outputAudioMixerGroup = outputGroup;
	}
}
