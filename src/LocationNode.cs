/*
 * A point in a location that one actor at a time, of the node's fraction, can claim. It registers
 * with its parent location's node list on Start and unregisters in SelfDestruct. The LocationNodes
 * queries read its lock state to find free nodes.
 */
using UnityEngine;

public class LocationNode : MonoBehaviour {

	public LocationNodeType nodeType;
	public ActorFraction fraction;

	[ReadOnly]
	public Actor currentOwner;

	public void Start () {
		Location.GetParentLocation(transform).nodes.RegisterNode(this);
	}

	public void SelfDestruct () {
		Location.GetParentLocation(transform).nodes.UnRegisterNode(this);
		Destroy(gameObject);
	}

	/// <summary>
	/// A null actor is ignored. forceLock only skips the fraction check and never replaces an
	/// existing owner.
	/// </summary>
	public void LockBy (Actor actor, bool forceLock = false) {
		if (actor == null)
			return;

		if (actor.fraction != fraction && !forceLock) {
			Debug.LogWarning("Actor " + actor.gameObject.name + " is trying to lock node " + gameObject.name + " but his Fraction differs from Node's fraction");
			return;
		}

		// The first lock wins. Any later lock, even by the current owner, only logs a warning.
		if (!IsLocked()) {
			currentOwner = actor;
		} else {
			Debug.LogWarning("Actor " + actor.gameObject.name + " is trying to lock node " + gameObject.name + " but it`s already owned by " + currentOwner.gameObject.name);
		}
	}

	public void Unlock () {
		// Anyone can unlock; the owner is not checked.
		currentOwner = null;
	}

	public bool IsLocked () {
		return currentOwner != null;
	}

	public void OnDrawGizmos () {
		Gizmos.color = new Color(1, 1, 1, 0.5f);
		Gizmos.DrawSphere(transform.position, 0.5f);
		Gizmos.color = IsLocked() ? Color.red : Color.white;
		Gizmos.DrawWireSphere(transform.position, 0.5f);
		Gizmos.DrawLine(transform.position, transform.position + new Vector3(0, 2, 0));
		// The icon file name is the node type in lower case, as lnIcon_<type>.png.
		Gizmos.DrawIcon(transform.position + new Vector3(0, 2.5f, 0), "lnIcon_" + nodeType.ToString().ToLower() + ".png");
	}

	public Vector3 GetPoint () {
		return transform.position;
	}

}
