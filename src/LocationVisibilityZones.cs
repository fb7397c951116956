/*
 * Manages the visibility zones under the _ActiveZones child. While a zone is active, its renderers
 * only cast shadows, and actors standing above any active zone have their visual part hidden. Init
 * must run first because it gives each zone this manager. After that, the zones call ActivateZone
 * and DeactivateZone.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class LocationVisibilityZones : LocationBase {

	public LayerMask layerMask;

	private List<VisibilityZone> activeZones = new List<VisibilityZone>();
	private HashSet<Renderer> renderers = new HashSet<Renderer>();
	private HashSet<Renderer> currentlyDisabledRenderers = new HashSet<Renderer>(); 

	public void Init () {
		// Needs a child named _ActiveZones; zones anywhere beneath it are included.
		var zones = transform.FindChild("_ActiveZones").GetComponentsInChildren<VisibilityZone>();
		foreach (var zone in zones) {
			zone.Init(this);
			foreach (var renderer in zone.renderers) {
				if (!renderers.Contains(renderer)) {
					renderers.Add(renderer);
				}
			}
		}
	}

	public void ActivateZone (VisibilityZone zone) {
		// Activating the same zone twice lists it twice, so a single deactivate leaves it active.
		activeZones.Add(zone);
		UpdateRenderers();
		UpdateActors();
	}

	public void DeactivateZone (VisibilityZone zone) {
		activeZones.Remove(zone);
		UpdateRenderers();
		UpdateActors();
	}

	public bool IsZoneActive (VisibilityZone zone) {
		return activeZones.Contains(zone);
	}

	public void UpdateActors () {
		foreach (var actor in EpisodeController.instance.characters.GetAllActors()) {
			// An actor is hidden when it stands above any active zone, whether or not it is inside
			// one.
			bool mustHide = activeZones.Any(az => az.IsActorAbove(actor));
			if (mustHide) {
				actor.animations.HideVisualPart();
			} else {
				actor.animations.ShowVisualPart();
			}
		}
	}

	private void UpdateRenderers () {
		// Rebuilt from scratch on each call, so a renderer shared by two zones stays shadow-only
		// until both are inactive.
		currentlyDisabledRenderers.Clear();

		foreach (var zone in activeZones) {
			foreach (var renderer in zone.renderers) {
				currentlyDisabledRenderers.Add(renderer);
			}
		}

		foreach (var renderer in renderers) {
			if (currentlyDisabledRenderers.Contains(renderer)) {
				// ShadowsOnly hides the renderer but keeps its shadow.
				renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
			} else {
				renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
			}
		}
	}

}
