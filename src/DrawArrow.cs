using UnityEngine;

/// <summary>
/// Gizmo arrow for editor drawing.
/// </summary>
public static class DrawArrow {

	/// <summary>
	/// Draws a line from pos along direction with a head of two wings, each arrowHeadLength long and
	/// turned arrowHeadAngle degrees off the shaft around world up.
	/// </summary>
	public static void ForGizmo(Vector3 pos, Vector3 direction, float arrowHeadLength, float arrowHeadAngle) {
		Vector3 tip = pos + direction;
		Vector3 back = -direction.normalized * arrowHeadLength;

		Gizmos.DrawLine(pos, tip);
		Gizmos.DrawLine(tip, tip + Quaternion.AngleAxis(arrowHeadAngle, Vector3.up) * back);
		Gizmos.DrawLine(tip, tip + Quaternion.AngleAxis(-arrowHeadAngle, Vector3.up) * back);
	}
}
