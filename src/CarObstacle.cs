/*
 * Refreshes the pathfinding graph around this object's collider. Each UpdateGraph call re-scans
 * the area covered last time and then the current bounds, grown by half a unit. This updates both
 * the area the object left and the area it now blocks.
 */
using System;
using NodeCanvas.StateMachines;
using ParadoxNotion.Design;
using UnityEngine;

[RequireComponent (typeof (Collider))]
public class CarObstacle : MonoBehaviour
{
	Collider col;
	Bounds prevBounds;

	private void Start ()
	{
		col = GetComponent<Collider> ();
		if (col == null)
		{
			throw new System.Exception ("A collider must be attached to the GameObject for DynamicGridObstacle to work");
		}
	}

	public void UpdateGraph ()
	{
		if (col == null)
		{
			return;
		}

		// On the first call prevBounds is still a default Bounds, which has zero size at the
		// origin.
		AstarPath.active.UpdateGraphs (prevBounds);

		var bounds = col.bounds;
		bounds.Expand (0.5f);
		AstarPath.active.UpdateGraphs (bounds);

		prevBounds = bounds;
	}
}
