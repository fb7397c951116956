/*
 * Gives other code the blood decal renderer found under this object, and a decal material.
 */
using UnityEngine;
using FastDecalsInternal;

public class EpisodeControllerDecals : EpisodeControllerBase {

	public FastDecalsRenderer bloodDecalsRenderer{ get; private set; }

	public Material bloodDecalsMaterial;
	
	public void Init(){
	
		bloodDecalsRenderer = GetComponentInChildren<FastDecalsRenderer>();
	}
}
