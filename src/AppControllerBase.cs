/*
 * Shared base for the app controller parts, which all sit on one GameObject. RequireComponent
 * makes Unity add every part, and Awake caches references to the sibling parts so each part can
 * reach the others.
 */
using UnityEngine;

[RequireComponent(typeof(AppControllerScenes))]
[RequireComponent(typeof(AppControllerSounds))]
[RequireComponent(typeof(AppController))]
[RequireComponent(typeof(AppControllerContext))]
[RequireComponent(typeof(AppControllerInput))]
public class AppControllerBase : MonoBehaviour {

	[HideInInspector]
	public AppController appController;
	
	[HideInInspector]
	public AppControllerInput input;
	[HideInInspector]
	public AppControllerScenes scenes;
	[HideInInspector]
	public AppControllerContext context;
	[HideInInspector]
	public AppControllerSounds sounds;

	/// <summary>
	/// Init all the individual parts of the app controller
	/// </summary>
	public void Awake() {
		// Every subclass that does not define its own Awake runs this one and fills its own copies
		// of these fields; AppController calls base.Awake before its Init uses them.
		appController = GetComponent<AppController>();

		input = GetComponent<AppControllerInput>();
		scenes = GetComponent<AppControllerScenes>();
		context = GetComponent<AppControllerContext>();
		sounds = GetComponent<AppControllerSounds>();
	}
}
