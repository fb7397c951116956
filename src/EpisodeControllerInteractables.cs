/*
 * Registry of every InteractableObject in the active scene plus those spawned later. Objects
 * tagged "Actor" are also tracked by their Actor component for actor-only range queries. Register
 * and Unregister keep both lists in step, and queries skip entries whose Unity objects have been
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MeltaRa.AllTheTags.Internal;
using UnityEngine.SceneManagement;

public class EpisodeControllerInteractables : EpisodeControllerBase {
	private readonly List<InteractableObject> _interactableObjects = new List<InteractableObject>();
	private readonly List<Actor> _activeActors = new List<Actor>();
	
	public void Init () {
		var scene = SceneManager.GetActiveScene();
		
		foreach( GameObject rootGo in scene.GetRootGameObjects()){
			_interactableObjects.AddRange( rootGo.GetComponentsInChildren<InteractableObject>());
		}
		
		foreach( InteractableObject io in _interactableObjects ){
			io.Init();
			
			// The list is filled completely before any Init runs; only objects tagged "Actor"
			// enter the actor list.
			if (io.gameObject.CompareTag("Actor")){
				_activeActors.Add( io.GetComponent<Actor>());
			}
		}
	}

	public IEnumerable<InteractableObject> GetAllInteractablesInRange(Vector3 position, float range){
		// The null check drops destroyed objects, because Unity's overloaded == makes them compare
		// equal to null.
		return _interactableObjects.Where( io => io!=null && io.TestDistance( position, range) );
	}
	
	public IEnumerable<Actor> GetAllInteractableActorsInRange(Vector3 position, float range){
		// Inclusive range: an actor exactly at range is returned.
		return _activeActors.Where( ac=> ac!=null && (Vector3.Distance( position, ac.transform.position)<=range) );
	}
	
	public void RegisterInteractabe(InteractableObject igo){
		_interactableObjects.Add( igo );
		
		if (igo.CompareTag("Actor")){
			_activeActors.Add( igo.GetComponent<Actor>());
		}
		
		igo.Init();
	}
	
	public void UnregisterInteractable( InteractableObject igo ){
		
		_interactableObjects.Remove( igo );
		igo.RemoveHighlights();
		
		if (igo.CompareTag("Actor")){
			_activeActors.Remove( igo.GetComponent<Actor>());
		}
	}
	
	/// <summary>
	/// Yields the component of type T from each live registered object that has one, and skips
	/// those that don't.
	/// </summary>
	public IEnumerable<T> GetAllObjects<T>() where T:MonoBehaviour {
		return 	from io in _interactableObjects
				where io!=null
				let c=io.GetComponent<T>()
				where c!=null
				select c;
	}
}
