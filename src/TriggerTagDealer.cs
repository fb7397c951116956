using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using MeltaRa.AllTheTags.Internal;
using MeltaRa.AllTheTags;

[RequireComponent(typeof(BoxCollider))]
public class TriggerTagDealer : MonoBehaviour {

	public LayerMask layerMask;
	public List<string> allowedTags;
	public List<string> bannedTags;
	public List<string> appliedTags;
	public bool activated = true;

	private void Awake () {
		GetComponent<BoxCollider>().isTrigger = true;
	}

	/// <summary>
	/// An empty or null list counts as a match, so an empty allowed list lets everyone in.
	/// </summary>
	private bool HasTags (GameObject go, List<string> tags) {
		if (tags == null || tags.Count == 0)
			return true;
		return tags.Any(tag => AllTheTags.HasTag(go, tag));
	}

	private void ApplyTags (GameObject go) {
		foreach (var tag in appliedTags) {
			AllTheTags.AddTag(go, tag);
		}
	}

	private void RemoveTags (GameObject go) {
		foreach (var tag in appliedTags) {
			AllTheTags.RemoveTag(go, tag);
		}
	}

	private void OnTriggerEnter (Collider other) {
		// This checks that the other object's layer bit is part of layerMask.
		if (activated && layerMask == (layerMask | (1 << other.gameObject.layer))) {
			// Tags are applied only when the object has an allowed tag and none of the banned
			// tags; an empty banned list bans no one.
			if (HasTags(other.gameObject, allowedTags) && !bannedTags.Any(tag => AllTheTags.HasTag(other.gameObject, tag))) {
				ApplyTags(other.gameObject);
			}
		}
	}

	private void OnTriggerExit (Collider other) {
		if (activated && layerMask == (layerMask | (1 << other.gameObject.layer))) {
			// Exit always removes the applied tags, even ones the object had before it entered. It
			// also clears them from whatever the object is carrying.
			RemoveTags(other.gameObject);
			RemoveTagsFromLiftable(other.gameObject);
		}
	}

	private void RemoveTagsFromLiftable (GameObject go) {
		CharacterCarrier carrier = go.GetComponent<CharacterCarrier>();
		if (carrier != null && carrier.CurrentLiftable != null) {
			RemoveTags(carrier.CurrentLiftable.gameObject);
		}
	}

	private void OnDrawGizmos () {
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.color = new Color(0f, 1f, 0, 0.3f);
		Gizmos.DrawCube(new Vector3(0, 0, 0), new Vector3(1, 1, 1));
	}

}
