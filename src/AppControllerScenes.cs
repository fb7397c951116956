using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Handles the loading and unloading of scenes. Keeps track of the current scene.
/// </summary>
public class AppControllerScenes : AppControllerBase {

	/// <summary>
	/// Set by StartEpisode only; loading the main menu leaves it as it is.
	/// </summary>
	private bool sceneWasChanged;

	/// <summary>
	/// Gets the startup scene ID.
	/// </summary>
	/// <value>The startup scene ID.</value>
	public string startupSceneId { get; private set; }

	/// <summary>
	/// Gets the current scene ID.
	/// </summary>
	/// <value>The current scene ID.</value>
	public string currentSceneId { get; private set; }

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init() {
		// Captured once, so the startup scene is whatever was active when the app controller first
		// woke.
		currentSceneId = SceneManager.GetActiveScene().name;
		startupSceneId = currentSceneId;
	}

	/// <summary>
	/// Determines whether this instance is the startup scene
	/// </summary>
	/// <returns><c>true</c> if this instance is the startup scene; otherwise, <c>false</c>.</returns>
	public bool IsThisStartupScene() {
		// True only before any StartEpisode call, even if the startup scene is later loaded again.
		return startupSceneId == currentSceneId && !sceneWasChanged;
	}

	/// <summary>
	/// Loads the episode.
	/// </summary>
    public void StartEpisode(string episodeId) 
    {
		// Set before loading starts, so IsThisStartupScene is already false while the episode
		// loads.
		sceneWasChanged = true;

        StartCoroutine(StartEpisodeCor(episodeId));
    }

	/// <summary>
	/// Loads the episode.
	/// </summary>
    public IEnumerator StartEpisodeCor(string episodeId) 
    {
        UiController.instance.GoToScreen(TechnicalUi.instance.identifier);

        UiController.instance.ShowOverlayScreen(GameLoaderUi.instance.identifier);

		// Mute the sound
		AppController.instance.sounds.SwitchToSilent();

        // Matches the 1 s snapshot transition in SwitchToSilent, so the sound has faded before
        // loading begins.
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1.0f));

        // Single mode: every loaded scene is replaced except objects kept with DontDestroyOnLoad.
        AsyncOperation async = SceneManager.LoadSceneAsync(episodeId);
        GameLoaderUi.instance.SetProgress(0); 

        while (!async.isDone)
        {
            // Unity reports progress only up to 0.9 until activation, so the bar is set to 1
            // explicitly afterwards.
            GameLoaderUi.instance.SetProgress(async.progress);
            yield return null;
        }

        GameLoaderUi.instance.SetProgress(1);

        // episodeId must be a scene name, not a path, or GetSceneByName finds no scene.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(episodeId));

		// Every episode scene needs a Kickstarter; without one the cast gives null and Launch
		// throws.
		Kickstarter kickstarter = FindObjectOfType(typeof(Kickstarter)) as Kickstarter;
		kickstarter.Launch();

		currentSceneId = episodeId;

		if(MainMenuController.exists) {
			MainMenuController.instance.StopMenuMusic();
		}

		// Three frames let the launched scene run its first frames behind the overlay before it is
		// revealed.
		yield return null;
		yield return null;
		yield return null;

        UiController.instance.HideOverlayScreen();
		// The first gameplay track restarts from the beginning, then the mixer moves to the
		// gameplay snapshot over 0.5 s.
		AppController.instance.sounds.StartFirstGameplayTrack();
		AppController.instance.sounds.SwitchToGameplay();
    }

	/// <summary>
	/// Loads the main menu.
	/// </summary>
	public void LoadMainMenu() {
		StartCoroutine(LoadMainMenuCor());
	}

	/// <summary>
	/// Loads the main menu.
	/// </summary>
	public IEnumerator LoadMainMenuCor() {
		UiController.instance.ShowOverlayScreen(GameLoaderUi.instance.identifier);

		// Mute the sound
		AppController.instance.sounds.SwitchToSilent();

		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1.0f));

		// This name must match the main menu scene in the build settings; IsHub compares against a
		// fixed name in the same way.
		AsyncOperation async = SceneManager.LoadSceneAsync("scn_mainMenu");
		GameLoaderUi.instance.SetProgress(0); 

		while(!async.isDone) {
			GameLoaderUi.instance.SetProgress(async.progress);
			yield return null;
		}

		GameLoaderUi.instance.SetProgress(1);

		SceneManager.SetActiveScene(SceneManager.GetSceneByName("scn_mainMenu"));
		currentSceneId = "scn_mainMenu";

		// Used without an exists check, so the main menu scene must contain a MainMenuController.
		MainMenuController.instance.StartMenuMusic();

		yield return null;
		UiController.instance.HideOverlayScreen();
		AppController.instance.sounds.SwitchToMenu();
	}

	/// <summary>
	/// Determines whether the currently loaded episode is the hub or not.
	/// </summary>
	/// <returns><c>true</c>, if the current episode is the hub, <c>false</c> otherwise.</returns>
	public bool IsHub() {
		return currentSceneId == "scn_hub";
	}

}
