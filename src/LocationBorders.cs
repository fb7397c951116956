/*
 * Defines a rectangle on the XZ plane from the object's position and scale plus side margins, and
 * draws it in the editor.
 */
using UnityEngine;

public class LocationBorders : MonoBehaviour {

	public float topExtents;
	public float bottomExtents;
	public float sideExtents;

	private void OnDrawGizmos () {
		Gizmos.color = Color.yellow;
		// The yellow box is the scaled object, raised so that its base sits at the position's Y.
		Gizmos.DrawWireCube(transform.position + new Vector3(0, transform.localScale.y/2, 0), transform.localScale);
		Gizmos.color = Color.red;
		// The red outline shows the bounds with margins, drawn at Y 0.
		Gizmos.DrawLine(new Vector3(GetMinX(), 0, GetMinZ()), new Vector3(GetMaxX(), 0, GetMinZ()));
		Gizmos.DrawLine(new Vector3(GetMinX(), 0, GetMinZ()), new Vector3(GetMinX(), 0, GetMaxZ()));
		Gizmos.DrawLine(new Vector3(GetMaxX(), 0, GetMaxZ()), new Vector3(GetMaxX(), 0, GetMinZ()));
		Gizmos.DrawLine(new Vector3(GetMinX(), 0, GetMaxZ()), new Vector3(GetMaxX(), 0, GetMaxZ()));
	}

	public float GetMaxX () {
		// Each side gets half of its margin, e.g. x 10, scale x 4 and sideExtents 2 give a max of
		// 13 and a min of 7.
		return transform.position.x + transform.localScale.x/2 + sideExtents/2;
	}

	public float GetMinX () {
		return transform.position.x - transform.localScale.x/2 - sideExtents/2;
	}

	public float GetMaxZ () {
		// topExtents only widens the +Z side and bottomExtents only the -Z side, each by half.
		return transform.position.z + transform.localScale.z/2 + topExtents/2;
	}

	public float GetMinZ () {
		return transform.position.z - transform.localScale.z/2 - bottomExtents/2;
	}

}
