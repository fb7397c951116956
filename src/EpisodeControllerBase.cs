using UnityEngine;

/// <summary>
/// Every episode part sits on one object; each derives from this class so it can reach its sibling
/// parts.
/// </summary>
[RequireComponent(typeof(EpisodeController))]
[RequireComponent(typeof(EpisodeControllerLocations))]
[RequireComponent(typeof(EpisodeControllerCharacters))]
[RequireComponent(typeof(EpisodeControllerInteractables))]
[RequireComponent(typeof(EpisodeControllerSounds))]
[RequireComponent(typeof(EpisodeControllerCameras))]
[RequireComponent(typeof(EpisodeControllerEvents))]
[RequireComponent(typeof(EpisodeControllerDecals))]
[RequireComponent(typeof(EpisodeControllerObjectives))]
[RequireComponent(typeof(EpisodeControllerSave))]
[RequireComponent(typeof(EpisodeControllerStatistics))]
[RequireComponent(typeof(EpisodeControllerTimeMachine))]
[RequireComponent(typeof(EpisodeControllerDialogs))]
public class EpisodeControllerBase : MonoBehaviour {

	[HideInInspector]
	public EpisodeController episodeController;

	[HideInInspector]
	public EpisodeControllerLocations locations;
	[HideInInspector]
	public EpisodeControllerCharacters characters;
	[HideInInspector]
	public EpisodeControllerInteractables interactables;
	[HideInInspector]
	public EpisodeControllerSounds sounds;
	[HideInInspector]
	public EpisodeControllerCameras cameras;
	[HideInInspector]
	public EpisodeControllerEvents events;
	[HideInInspector]
	public EpisodeControllerDecals decals;
	[HideInInspector]
	public EpisodeControllerObjectives objectives;
	[HideInInspector]
	public EpisodeControllerSave save;
	[HideInInspector]
	public EpisodeControllerStatistics statistics;
	[HideInInspector]
	public EpisodeControllerTimeMachine timeMachine;
	[HideInInspector]
	public EpisodeControllerDialogs dialogs;

	/// <summary>
	/// Each part runs this Awake and keeps its own references to the same thirteen components. It
	/// only reads, so EpisodeController.instance may run it early as well.
	/// </summary>
	public void Awake() {
		episodeController = GetComponent<EpisodeController>();

		locations = GetComponent<EpisodeControllerLocations>();
		characters = GetComponent<EpisodeControllerCharacters>();
		interactables = GetComponent<EpisodeControllerInteractables>();
		sounds = GetComponent<EpisodeControllerSounds>();
		cameras = GetComponent<EpisodeControllerCameras>();
		events = GetComponent<EpisodeControllerEvents>();
		decals = GetComponent<EpisodeControllerDecals>();
		objectives = GetComponent<EpisodeControllerObjectives>();
		save = GetComponent<EpisodeControllerSave>();
		statistics = GetComponent<EpisodeControllerStatistics>();
		timeMachine = GetComponent<EpisodeControllerTimeMachine>();
		dialogs = GetComponent<EpisodeControllerDialogs>();
	}
}
