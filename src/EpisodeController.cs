using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Root of the episode parts: sets them up in order, blocks gameplay on request and ends the
/// episode, won or lost.
/// </summary>
public class EpisodeController : EpisodeControllerBase {

	static EpisodeController _instance;

	/// <summary>
	/// Retries since the last save: an arrest adds one, SaveState sets it back to 0. Dialogs pick
	/// their variation by it.
	/// </summary>
	[HideInInspector]
	public int currentGameAttempt = 0;

	private readonly HashSet<string> gameplayBlocks = new HashSet<string>();

	/// <summary>
	/// Finds the episode's controller in the loaded scenes. A controller destroyed with an earlier
	/// scene compares equal to null, so it is looked up again.
	/// </summary>
	public static EpisodeController instance {
		get {
			if(_instance == null) {
				// Other objects read it from their Awake, which may run before this object's own,
				// so the part fields are filled here too.
				_instance = (EpisodeController)FindObjectOfType(typeof(EpisodeController));
				_instance.Awake();
			}

			return _instance;
		}
	}

	/// <summary>
	/// Locations come first (cameras and characters read currentLocation), sounds before characters
	/// (inventories play "ItemPick"), characters before cameras, interactables and statistics, and
	/// objectives last, since their activation uses all of those.
	/// </summary>
	public void Init() {
		locations.Init();
		sounds.Init();
		decals.Init();
		characters.Init();
		cameras.Init();
		interactables.Init();
		events.Init();
		statistics.Init();
		save.Init();
		objectives.Init();
	}

	/// <summary>
	/// Starts the parts, then shows the in-game screen.
	/// </summary>
	public void Launch() {
		locations.Launch();
		sounds.Launch();
		characters.Launch();
		events.Launch();
		timeMachine.Launch();

		UiController.instance.GoToScreen(IngameUi.instance.identifier);
	}

	/// <summary>
	/// Game input stays off while any key is held. Only the "Default" maps are switched, so the jump
	/// that advances blocking dialogs must live in another map category.
	/// </summary>
	public void BlockGameplay(string key) {
		gameplayBlocks.Add(key);
		AppController.instance.input.SetGameInputEnabled(false);
	}

	/// <summary>
	/// Releasing a key that is not held changes nothing.
	/// </summary>
	public void UnblockGameplay(string key) {
		gameplayBlocks.Remove(key);

		if(gameplayBlocks.Count == 0) {
			AppController.instance.input.SetGameInputEnabled(true);
		}
	}

	/// <summary>
	/// The level is stored as finished under the active scene's name, then the main menu is loaded.
	/// </summary>
	public void FinishGame() {
		GameContext context = AppController.instance.context.currentContext;
		context.MarkLevelFinished(SceneManager.GetActiveScene().name);
		context.Save();

		AppController.instance.scenes.LoadMainMenu();
	}

	/// <summary>
	/// The attempt is lost: the player is freed and put back at the default entrance, then the last
	/// save is restored (which moves the player again if it saves its transform).
	/// </summary>
	public void ProcessPlayerCharacterArrest() {
		currentGameAttempt++;

		PlayerCharacter player = characters.playerCharacter;
		player.GetComponent<Liftable>().ForceCarrierToDrop();
		player.transform.position = locations.currentLocation.GetDefaultEntrance().transform.position;
		player.animations.ShowVisualPart();

		save.RestoreState();
	}
}
