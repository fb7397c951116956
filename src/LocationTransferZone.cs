/*
 * A trigger box with an entrance point kept as an offset from its position. The editor draws the
 * point as a sphere, dimmer when the zone is not activated, and draws the box.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class LocationTransferZone : MonoBehaviour {

	public Vector3 entrancePoint;
	public bool activated = true;
	
	public void Awake () {
		GetComponent<BoxCollider>().isTrigger = true;
	}

	public Vector3 GetEntrancePoint () {
		// The offset is in world axes; the zone's rotation and scale do not affect it.
		return transform.position + entrancePoint;
	}

	private void OnDrawGizmos () {
		Gizmos.color = new Color(1f, 0, 1f, activated ? 0.7f : 0.2f);
		Gizmos.DrawWireSphere(transform.position + entrancePoint, 5f);
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawCube(Vector3.zero, Vector3.one);
	}

}
