/*
 * A trigger box with two roles. When an object on layerMask enters, it tells its
 * LocationVisibilityZones manager to make its renderers shadow-only. When an actor on actorsMask
 * enters or leaves, it asks the manager to check again which actors to hide. Init, called by the
 * manager, collects renderers from objectsToDisable and all their descendants; triggers before
 * Init would find no manager.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class VisibilityObject {
	public Renderer renderer;
}

public class VisibilityZone : MonoBehaviour {

	public List<GameObject> objectsToDisable;
	public LayerMask layerMask;
	public LayerMask actorsMask;

	private LocationVisibilityZones locationVisibilityZones;
	public HashSet<Renderer> renderers = new HashSet<Renderer>();
	private List<Actor> actorsInsideZone = new List<Actor>();
	
	public void Init (LocationVisibilityZones locationVisibilityZones) {
		// Needs a BoxCollider, which is made a trigger here.
		GetComponent<BoxCollider>().isTrigger = true;
		foreach (var item in objectsToDisable) {
			ExtractRenderer(item);
		}
		this.locationVisibilityZones = locationVisibilityZones;
	}

	/// <summary>
	/// Recursive: walks the whole child hierarchy, skipping null entries and objects without a
	/// renderer.
	/// </summary>
	private void ExtractRenderer (GameObject go) {
		if (go == null)
			return;
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null) {
			renderers.Add(renderer);
		}
		foreach (Transform child in go.transform) {
			ExtractRenderer(child.gameObject);
		}
	}
	
	private void OnTriggerEnter (Collider other) {
		// True when the layer's bit is set in the mask, e.g. layer 8 needs bit value 256.
		if (layerMask == (layerMask | (1 << other.gameObject.layer))) {
			locationVisibilityZones.ActivateZone(this);
		} else if (actorsMask == (actorsMask | (1 << other.gameObject.layer))) {
			actorsInsideZone.Add(other.GetComponent<Actor>());
			locationVisibilityZones.UpdateActors();
		}
	}

	private void OnTriggerExit (Collider other) {
		// Each exit deactivates once. Two activating objects inside make two list entries, so the
		// zone stays active until both leave.
		if (layerMask == (layerMask | (1 << other.gameObject.layer))) {
			locationVisibilityZones.DeactivateZone(this);
		} else if (actorsMask == (actorsMask | (1 << other.gameObject.layer))) {
			var actor = other.GetComponent<Actor>();
			if (actorsInsideZone.Contains(actor)) {
				actorsInsideZone.Remove(actor);
			}
			locationVisibilityZones.UpdateActors();
		}
	}

	public bool HasRenderer (Renderer renderer) {
		return renderers.Contains(renderer);
	}

	private void OnDrawGizmos () {
		Gizmos.color = new Color(1f, 1f, 1f, 0.3f);
		foreach (var collider in GetComponents<Collider>()) {
			var bounds = collider.bounds;
			Gizmos.DrawCube(bounds.center, collider.bounds.size);
		}
	}

	public bool IsActorInside (Actor actor) {
		return actorsInsideZone.Contains(actor);
	}

	/// <summary>
	/// Above means strictly higher than the box top, e.g. centre y 1 and extents y 2 need an actor
	/// y over 3.
	/// </summary>
	public bool IsActorAbove (Actor actor) {
		var bounds = GetComponent<BoxCollider>().bounds;
		Vector3 actorPos = actor.transform.position;
		return actorPos.y > bounds.center.y + bounds.extents.y;
	}

}
