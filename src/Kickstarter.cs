/*
 * Scene bootstrap component. On Start it makes sure the input and UI singletons exist, and only in
 * the startup scene does it initialize and launch the episode. It also holds prefab references
 * under the EditorPrefabs header.
 */
using UnityEngine;

public class Kickstarter : MonoBehaviour {

    private static Kickstarter _instance;

    [SerializeField]

    public PlayerCharacter playerCharacterPrefab;

    [Header("EditorPrefabs")]
    public GameObject characterTemplatePrefab;
    public GameObject cutscenePrefab;
    public GameObject activeZonePrefab;
    public GameObject cameraActiveZonePrefab;
    public GameObject visibilityZonePrefab;
    public GameObject audioZonePrefab;
    public GameObject cameraHandlerPrefab;
    public GameObject dialogPrefab;
    public GameObject episodeControllerPrefab;
    public GameObject locationPrefab;
    public GameObject locationEntrancePrefab;
    public GameObject movementPointPrefab;
    public GameObject interactableObjectPrefab;
    public GameObject doorTemaplate;
    public GameObject locationNodePrefab;

    public static Kickstarter instance {
        get {
            // The instance is resolved lazily by finding the GameObject named pref_Kickstarter, so
            // that exact name must be present in the scene. exists uses the same lookup without
            // caching.
            if (_instance == null) {
                _instance = GameObject.Find("pref_Kickstarter").GetComponent<Kickstarter>();
            }

            return _instance;
        }

        private set {
            _instance = value;
        }
    }

    public static bool exists {
        get { return GameObject.Find("pref_Kickstarter") != null; }
    }

    public void Start() {

        RewiredUtils.Ensure();
        UiController.Ensure();

        if (AppController.instance.scenes.IsThisStartupScene()) {
            Launch();
        }
    }

    public void Launch() {
        EpisodeController.instance.Init();
        EpisodeController.instance.Launch();
    }
}
