/*
 * Base component that finds the four location components on the same object in Awake and keeps
 * them in fields. RequireComponent makes sure they are there.
 */
using UnityEngine;

[RequireComponent(typeof(LocationNodes))]
[RequireComponent(typeof(LocationVisibilityZones))]
[RequireComponent(typeof(LocationActors))]
[RequireComponent(typeof(Location))]
public class LocationBase : MonoBehaviour {

	/// <summary>
	/// Hidden in the Inspector because Awake fills these fields.
	/// </summary>
	[HideInInspector]
	public Location location;
	[HideInInspector]
	public LocationActors actors;
	[HideInInspector]
	public LocationVisibilityZones visibilityZones;
	[HideInInspector]
	public LocationNodes nodes;

	public void Awake () {
		location = GetComponent<Location>();
		actors = GetComponent<LocationActors>();
		visibilityZones = GetComponent<LocationVisibilityZones>();
		nodes = GetComponent<LocationNodes>();
	}
}
