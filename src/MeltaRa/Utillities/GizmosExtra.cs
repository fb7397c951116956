/*
 * Gizmo helpers that draw a circle as a ring of line segments and a line ending in a two-stroke
 * arrowhead, plus a serializable float range whose bounds are both inclusive.
 */
using UnityEngine;

namespace MeltaRa.Utillities {
	public static class GizmosExtra {
		public static void GizmosDrawCircle(Vector3 position,  Vector3 up, float size, int divisions)
		{
			// A radius at right angles to up, from whichever world axis is not near it.
			Vector3 left = Vector3.Cross(up, Mathf.Abs(up.normalized.x) < 0.9f ? Vector3.right : Vector3.up).normalized * size;

			// Each pass turns the radius by 360/divisions degrees about up: 4 divisions draw a
			// square, and 0 divisions draw nothing.
			for(int i = 0; i < divisions; i++)
			{
				Vector3 next = Quaternion.AngleAxis((360f / divisions), up) * left;

				Gizmos.DrawLine(position + left, position + next);

				left = next;
			}
		}

		static public void GizmosDrawArrow( Vector3 from, Vector3 to, float arrowSize )
		{
			Gizmos.DrawLine(from, to);

			Vector3 antiParallel = to - from;
			
			antiParallel = antiParallel.normalized*arrowSize;
			
			// Both head strokes are the pulled-back direction turned 45 degrees either way about
			// the world Z axis.
			Gizmos.DrawLine(to, to - Quaternion.Euler(0,  0, 45) * antiParallel);
			Gizmos.DrawLine(to, to - Quaternion.Euler(0, 0, -45) * antiParallel);        
		}
	}

	[System.Serializable]
	public class Range
	{
		public float Min;
		public float Max;

		public bool WithinRange( float value )
		{
			// Both ends count, so Min 1 and Max 3 accept 1 and 3.
			return Min <= value && Max >= value;
		}
	}

}
