/*
 * Runs the main menu scene. Start makes sure the input and UI controllers exist and sets normal
 * game speed. On the first start of the run it shows the splash screen and plays the activate
 * animation. Later starts, known through a static flag, go straight to idle. The other methods
 * switch UI screens, start the menu music and quit.
 */
using System.Collections;
using UnityEngine;

public class MainMenuController : MonoBehaviour {

	private static MainMenuController _instance;
	/// <summary>
	/// Found lazily by object name, which Awake sets, so a controller must be in the scene.
	/// </summary>
	public static MainMenuController instance {
		get {
			if (_instance == null) {
				_instance = GameObject.Find("_MainMenuController").GetComponent<MainMenuController>();
			}
			return _instance;
		}
		private set {
			_instance = value;
		}
	}

	public static bool exists {
		get {
			return GameObject.Find("_MainMenuController") != null;
		}
	}
	
	private Animator anim;
	/// <summary>
	/// Static, so it keeps its value when the menu scene loads again in the same run.
	/// </summary>
	private static bool initialized = false;

	public void Awake () {
		gameObject.name = "_MainMenuController";
		anim = GetComponentInChildren<Animator>();
	}

	public void Start () {
		RewiredUtils.Ensure();
		UiController.Ensure();
		// Restores normal game speed when entering the menu.
		Time.timeScale = 1f;
		if (!initialized) {
			UiController.instance.GoToScreen(SplashScreenUi.instance.identifier);
			StartCoroutine(StartApp());
		} else {
			anim.SetBool("Activate", false);
			anim.SetBool("SetIdle", true);
		}
		initialized = true;
		StartMenuMusic();
	}

	public void StartMenuMusic () {
		AppController.instance.sounds.StartMenuTrack();
	}

	public void ActivateUi () {
		UiController.instance.GoToScreen(MainMenuUi.instance.identifier);
	}

	public void StopMenuMusic () {
		
	}

	public IEnumerator StartApp () {
		anim.SetBool("Activate", true);
		anim.SetBool("SetIdle", false);
		// A real-time wait, so it lasts 4 seconds whatever the timeScale.
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(4.0f));
	}

	public void ShowPreGame () {
		UiController.instance.GoToScreen(PreGameUi.instance.identifier);
	}

	public void ExitApplication () {
		Application.Quit();
	}

	
}
