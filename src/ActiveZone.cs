/*
 * Turns the box collider into a trigger zone that passes enter and exit events to subscribed
 * callbacks, filtered by a layer mask and an on/off flag. Other components register delegates
 * through the subscribe methods. Unity's trigger callbacks then invoke every registered delegate
 * with the entering or leaving GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class ActiveZone : MonoBehaviour {

	public delegate void OnEntered (GameObject go);
	
	public bool activated = true;
	public LayerMask layerMask;
	
	private OnEntered subscribersOnEnter;
	private OnEntered subscribersOnExit;
	
	public void Subscribe (OnEntered onEntered){
		subscribersOnEnter += onEntered;
	}
	
	public void UnSubscrive (OnEntered onEntered){
		subscribersOnEnter -= onEntered;
	}
	
	public void SubscribeExit (OnEntered onEntered){
		subscribersOnExit += onEntered;
	}
	
	public void UnSubscribeExit (OnEntered onEntered){
		subscribersOnExit -= onEntered;
	}
	
	void OnTriggerEnter(Collider other){
		// The mask test passes only when the other object's layer bit is already set in the mask.
		// For layer 8 and a mask of 256, OR-ing in 256 changes nothing, so the delegates fire.
		if(subscribersOnEnter != null && activated && layerMask == (layerMask | (1 << other.gameObject.layer))){
			subscribersOnEnter(other.gameObject);
		}
	}
	
	void OnTriggerExit(Collider other){
		if(subscribersOnExit != null && activated && layerMask == (layerMask | (1 << other.gameObject.layer))){
			subscribersOnExit(other.gameObject);
		}
	}
	
	public void Awake(){
		BoxCollider col = GetComponent<BoxCollider>();
		col.isTrigger = true;
	}

	void OnDrawGizmos(){
		Gizmos.color = new Color(0,1,1,(activated)?0.7f:0.3f);
		foreach(Collider col in GetComponents<Collider>()){
			Bounds b = col.bounds;
	    	Gizmos.DrawCube(b.center,col.bounds.size);
		}
	}
}
