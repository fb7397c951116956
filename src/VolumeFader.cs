/*
 * Moves a volume between 0 and 1 at a constant rate in unscaled time, so fades continue while
 * timeScale is 0. Callers set a direction with FadeIn, FadeOut or ToggleFader, then call OnUpdate
 * each frame, and the fader goes idle once it reaches an end.
 */
using UnityEngine;
using UnityEngine.Audio;

public class VolumeFader {
	float volume;
	float fadeRate;
	FaderState faderState;
	
	static float MIN_VOLUME = 0.0f;
	static float MAX_VOLUME = 1.0f;

	public VolumeFader() {
		faderState = FaderState.IDLE;
		volume = MIN_VOLUME;
	}

	public float Volume {
		get {
			return volume;
		}
		set {
			volume = value;
		}
	}

	public bool Active {
		get {
			return (faderState != FaderState.IDLE);
		}
		set {
			// dont allow set
		}
	}

	public void FadeIn(float time) {
		// The rate is per second: a time of 0.5 gives 2, so a full fade from 0 to 1 takes half a
		// second and a partial fade takes less.
		fadeRate = 1.0f/time;
		faderState = FaderState.FADING_IN;
	}

	public void FadeOut(float time) {
		fadeRate = 1.0f/time;
		faderState = FaderState.FADING_OUT;
	}

	public void ToggleFader(float time) {
		if(faderState == FaderState.IDLE) {
			// When idle, a volume below 1 fades in, and a volume of 1 fades out.
			if(volume < MAX_VOLUME) {
				FadeIn(time);
			}else{
				FadeOut(time);
			}
		}else if(faderState == FaderState.FADING_IN) {
			// A toggle during a fade reverses direction and keeps the old rate.
			faderState = FaderState.FADING_OUT;
		}else{
			faderState = FaderState.FADING_IN;
		}
	}

	public void OnUpdate() {
		if(faderState == FaderState.IDLE)
			return;

		if(faderState == FaderState.FADING_IN) {
			if(volume < MAX_VOLUME) {
				// The last step can overshoot past 1; the next update clamps the volume to exactly
				// 1 and goes idle, and fading out works the same way at 0.
				volume += fadeRate*Time.unscaledDeltaTime;
			}else{
				faderState = FaderState.IDLE;
				volume = MAX_VOLUME;
			}
		}

		if(faderState == FaderState.FADING_OUT) {
			if(volume > MIN_VOLUME) {
				volume -= fadeRate*Time.unscaledDeltaTime;
			}else{
				faderState = FaderState.IDLE;
				volume = MIN_VOLUME;
			}
		}
	}

	enum FaderState {
		IDLE, FADING_IN, FADING_OUT
	}
}
