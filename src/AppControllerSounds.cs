using UnityEngine;
using UnityEngine.Audio;
using Extensions;

/// <summary>
/// Gameplay and menu music play on separate CrossFaders and mixer groups; snapshots decide which
/// one is heard.
/// </summary>
public class AppControllerSounds : AppControllerBase {

	AudioClip[] gameplayLoops;
	CrossFader gameplaySource;
	AudioClip menuLoop;
	CrossFader menuSource;
	int songIndex;
	AudioMixerSnapshot gameSnapshot;
	AudioMixerSnapshot menuSnapshot;
	AudioMixerSnapshot pauseSnapshot;
	AudioMixerSnapshot silentSnapshot;

	public AudioMixer mainMixer { get; private set; }

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init() {
		mainMixer = Resources.Load("Audio/MainMixer") as AudioMixer;
		gameplayLoops = Resources.LoadAll<AudioClip>("Audio/GameplayMusic/");
		// Takes the first clip in MenuMusic; an empty folder gives an empty array and [0] throws.
		menuLoop = Resources.LoadAll<AudioClip>("Audio/MenuMusic/")[0];

		// The mixer must be loaded before the sources look up their groups, and the sources must
		// exist before a track starts.
		InitAudioSources();
		InitSnapshotTransitions();
		// Gameplay music starts straight away; whether it is heard depends on the active snapshot.
		StartFirstGameplayTrack();
	}

	/// <summary>
	/// Inits the snapshot transitions.
	/// </summary>
	void InitSnapshotTransitions() {
        gameSnapshot = mainMixer.FindSnapshot("InGame");
        menuSnapshot = mainMixer.FindSnapshot("MainMenu");
        pauseSnapshot = mainMixer.FindSnapshot("Pause");
        silentSnapshot = mainMixer.FindSnapshot("Silent");
    }

	/// <summary>
	/// Inits the audio sources.
	/// </summary>
	void InitAudioSources() {
		gameplaySource = gameObject.AddComponent<CrossFader>();
		// The first group whose path matches; if none matches, [0] throws.
		gameplaySource.SetMixerGroup(mainMixer.FindMatchingGroups("Gameplay Music")[0]);

		menuSource = gameObject.AddComponent<CrossFader>();
		menuSource.SetMixerGroup(mainMixer.FindMatchingGroups("Menu Music")[0]);
	}

	/// <summary>
	/// Switchs to gameplay audio.
	/// </summary>
	public void SwitchToGameplay() {
		// Snapshot durations are in seconds: gameplay and pause 0.5, menu and silent 1; the scene
		// loaders wait 1 s after SwitchToSilent.
		gameSnapshot.TransitionTo(0.5f);
	}

	/// <summary>
	/// Switches to menu audio.
	/// </summary>
	public void SwitchToMenu() {
		menuSnapshot.TransitionTo(1f);
	}

	/// <summary>
	/// Switches to pause audio.
	/// </summary>
	public void SwitchToPause() {
		pauseSnapshot.TransitionTo(0.5f);
	}

	/// <summary>
	/// Switches to silent audio.
	/// </summary>
	public void SwitchToSilent() {
		silentSnapshot.TransitionTo(1f);
	}

	/// <summary>
	/// Starts the menu track.
	/// </summary>
	public void StartMenuTrack() {
		menuSource.CrossFadeTrack(menuLoop, 1f, true);
	}

	/// <summary>
	/// Starts the first gameplay track.
	/// </summary>
	public void StartFirstGameplayTrack() {
		songIndex = 0;
		gameplaySource.CrossFadeTrack(gameplayLoops[0], 0.1f, true); // always start with the first track
	}

	/// <summary>
	/// Starts the next gameplay track.
	/// </summary>
	public void StartNextGameplayTrack() {
		// Wraps around: with 3 loops the index goes 0, 1, 2, 0.
		if(songIndex < gameplayLoops.Length - 1) {
			songIndex++;
		}else{
			songIndex = 0;
		}

		gameplaySource.CrossFadeTrack(gameplayLoops[songIndex], 0.5f, true);
	}

	/// <summary>
	/// Sets the music volume.
	/// </summary>
	public void SetMusicVolume(float volume) {
		// "MusicVolume" must be an exposed mixer parameter, or SetFloat returns false and nothing
		// changes.
		mainMixer.SetFloat("MusicVolume", volume.Remap01ToDb());
	}

	/// <summary>
	/// Sets the effects volume.
	/// </summary>
	public void SetEffectsVolume(float volume) {
		mainMixer.SetFloat("EffectsVolume", volume.Remap01ToDb());
	}
}
