/*
 * Marks an entrance point. In edit mode it renames its object to LocationEntrance_ plus its name
 * field, and it draws a green sphere, a cross and an arrow along its forward direction.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LocationEntrance : MonoBehaviour {

	/// <summary>
	/// Hides the inherited Object.name, which is why gameObject.name is written out below.
	/// </summary>
	public string name;

	public void Update () {
		// ExecuteInEditMode runs Update in the editor; this check stops renaming during play.
		if (!Application.isPlaying) {
			gameObject.name = "LocationEntrance_" + name;
		}
	}

	private void OnDrawGizmos () {
		Gizmos.color = new Color(0, 1f, 0, 0.4f);
		Gizmos.DrawSphere(transform.position, 0.8f);
		Gizmos.color = new Color(1, 1, 1, 1);
		Gizmos.DrawLine(transform.position - new Vector3(0.2f, 0, 0), transform.position + new Vector3(0.2f, 0, 0));
		Gizmos.DrawLine(transform.position - new Vector3(0, 0, 0.2f), transform.position + new Vector3(0, 0, 0.2f));
		DrawArrow.ForGizmo(transform.position + new Vector3(0, 0.5f, 0), transform.forward * 1.2f, 0.6f, 20);
	}

}
