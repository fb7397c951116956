using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

/// <summary>
/// Root of the app controller parts; kept alive across scene loads and set up in Awake.
/// </summary>
public class AppController : AppControllerBase {

	static AppController _instance;
	[HideInInspector]
	public bool initialized = false;

	/// <summary>
	/// Gets the instance and locates/instantiates the object if needed
	/// </summary>
	public static AppController instance {
		get {
			if(_instance == null) {
				// Relies on Init having renamed the object; if no active object has this name,
				// Find returns null and GetComponent throws.
				_instance = GameObject.Find("_AppController").GetComponent<AppController>();
			}

			return _instance;
		}
		private set {
			_instance = value;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance exists in memory
	/// </summary>
	public static bool exists {
		get {
			return (GameObject.Find("_AppController") != null);
		}
	}

	/// <summary>
	/// Init this instance and destroys the gameObject if one already exists
	/// </summary>
	public void Awake() {
		// Must run first: it fills the sounds, context, scenes and input fields that Init uses.
		base.Awake();

		// _instance is set only by the instance getter, so this check sees an earlier copy only
		// once that getter has run.
		if(_instance != null) {
			DestroyImmediate(gameObject);
			return;
		}
		
		Init();
		Launch();
	}

	/// <summary>
	/// Basic initialisation involving the App
	/// </summary>
	public void Init() {
		// Rewired and UiController must exist before input.Init, which uses ReInput and
		// UiController.instance.
		RewiredUtils.Ensure();
		UiController.Ensure();

		DontDestroyOnLoad(gameObject);
		gameObject.name = "_AppController";

		sounds.Init();
		context.Init();
		scenes.Init();
		input.Init();

		// AppControllerInput.Update does nothing until this is set.
		initialized = true;
	}

	/// <summary>
	/// Prepare the app for usage
	/// </summary>
	public void Launch() {
	}

	/// <summary>
	/// Exits the application
	/// </summary>
	public void ExitApplication() {
		Application.Quit();
	}
}
