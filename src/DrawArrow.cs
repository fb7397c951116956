using UnityEngine;
using MeltaRa.Utillities;

/// <summary>
/// Gizmo arrow for editor drawing, drawn by GizmosExtra (its head wings keep their own angle).
/// </summary>
public static class DrawArrow {

	public static void ForGizmo(Vector3 pos, Vector3 direction, float arrowHeadLength, float arrowHeadAngle) {
		GizmosExtra.GizmosDrawArrow(pos, pos + direction, arrowHeadLength);
	}
}
