/*
 * A damage target that reacts to any damage, lethal or not, by firing onDestruct and swapping from
 * its enabled-state renderers to its locked-state renderers. It never reports dead or unconscious.
 * Awake shows the enabled state and hides the locked state. The arrays start empty, so Destruct
 * still runs when no objects are assigned.
 */
using UnityEngine;

public class Lockable : MonoBehaviour, DamageTarget {

	public delegate void OnDestruct();
	
	public GameObject[] enabledState;
	public GameObject[] lockedState;
	private Renderer[] enabledRenderer = new Renderer[0];
	private Renderer[] lockedRenderer = new Renderer[0];

	public OnDestruct onDestruct;

	void Awake(){
		if(enabledState != null && enabledState.Length > 0){
			enabledRenderer = new Renderer[enabledState.Length];
			for(int i = 0; i < enabledState.Length; i++){
				// Each listed object must carry a Renderer.
				enabledRenderer[i] = enabledState[i].GetComponent<Renderer>();
				enabledRenderer[i].enabled = true;
			}
		}
		
		if(lockedState != null && lockedState.Length > 0){
			lockedRenderer = new Renderer[lockedState.Length];
			for(int i = 0; i < lockedState.Length; i++){
				lockedRenderer[i] = lockedState[i].GetComponent<Renderer>();
				lockedRenderer[i].enabled = false;
			}
		}
	}


	public void DealDamage (int amount){
		Destruct();
	}

	public void DealNonLethalDamage (int amount){
		Destruct();
	}

	public bool IsUnconcious (){
		return false;
	}

	public bool IsDead (){
		return false;
	}

	private void Destruct (){
		Debug.Log("locable destruct " + enabledRenderer.Length + " " + lockedRenderer.Length);
		if(onDestruct != null){
			onDestruct();
		}
		
		foreach(Renderer rdr in enabledRenderer){
			rdr.enabled = false;
		}
		
		foreach(Renderer rdr in lockedRenderer){
			rdr.enabled = true;
		}
	}
}
