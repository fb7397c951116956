/*
 * Deactivates itself at start and, when enabled, adds one screen pointer with the given icon that
 * tracks this object.
 */
using UnityEngine;
using share;

public class EvacZone : MonoBehaviour {
	public UnityEngine.Sprite pointerIcon;
	private PointerUi pointer;

	public void Start() {
		// Unity runs OnEnable before Start, so the pointer already exists when the zone first
		// hides itself.
		gameObject.SetActive(false);
	}

	public void OnEnable() {
		UiController.Ensure();

		// Re-enabling reuses the stored pointer instead of adding another.
		if( pointer == null ) {
			pointer = IngameUi.instance.AddPointer(transform, pointerIcon);
		}
	}
}
