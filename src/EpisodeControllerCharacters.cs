/*
 * Registers the player and every scene Actor, keeps live and dead lists in step with the "DEAD"
 * tag, and answers distance and tag queries over them. It also spawns and removes actors, keeping
 * the interactables registry in step. charactersList holds the actors plus the player, actorsList
 * only the actors, and deadBodiesList whoever has been tagged DEAD. Init needs the location
 * controller's current location if the player must be spawned. Most queries return lazy LINQ over
 * these lists, so they are evaluated against the lists as they stand when enumerated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework.Internal;
using MeltaRa.AllTheTags.Internal;
using NodeCanvas.Tasks.Actions;




public class EpisodeControllerCharacters : EpisodeControllerBase {

	[ReadOnly()]
	public PlayerCharacter playerCharacter;

	public List<Actor> actorsList = new List<Actor>();
	public List<CharacterBase> charactersList = new List<CharacterBase>();
	public List<CharacterBase> deadBodiesList = new List<CharacterBase>();

	public delegate void OnActorRemoveedFromGame( Actor actor );
	public OnActorRemoveedFromGame onActorRemovedFromGame;
	
	public void Init(){
	
		// The player already in the scene is used; only when no object carries the tag is a copy
		// of the prefab spawned at the default entrance.
		GameObject player = GameObject.FindGameObjectWithTag("PlayerCharacter");
		
		if (player == null){
			player = Object.Instantiate( Kickstarter.instance.playerCharacterPrefab.gameObject, locations.currentLocation.GetDefaultEntrance().transform.position, Quaternion.identity);
		}
		
		playerCharacter = player.GetComponent<PlayerCharacter>();
		playerCharacter.Init();
		
		var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
		
		// Only Actors under the active scene's root objects are collected, and
		// GetComponentsInChildren without arguments skips inactive objects.
		foreach( GameObject rootGo in scene.GetRootGameObjects()){
		
			foreach( Actor actor in rootGo.GetComponentsInChildren<Actor>()){
				actorsList.Add(actor);
				actor.Init();
			}
			
		}
		
		foreach( Actor actor in actorsList){
			charactersList.Add(actor);
		}
		
		// The player is added last and only to charactersList, never to actorsList.
		charactersList.Add(playerCharacter);

		// Unsubscribed in OnDestroy, so the static events keep no reference to a destroyed
		// controller.
		AllTheTags.onTagAdded += OnDeadTagAdded;
		AllTheTags.onTagRemoved += OnDeadTagRemoved;
	}

	void OnDestroy(){
		AllTheTags.onTagAdded -= OnDeadTagAdded;
		AllTheTags.onTagRemoved -= OnDeadTagRemoved;
	}

	private void OnDeadTagAdded( GameObject go, string tag ){
	
		// Every other tag is ignored. An actor leaves both live lists, while a player without an
		// Actor only leaves charactersList; objects with neither component are ignored.
		if (tag != "DEAD") return;
	
		Actor actor = go.GetComponent<Actor>();
		if (actor == null){
		
			PlayerCharacter playerCharacter = go.GetComponent<PlayerCharacter>();
			
			if (playerCharacter == null) return;
			
			charactersList.Remove(playerCharacter);
			deadBodiesList.Add(playerCharacter);
			return;
		}
		
		
		charactersList.Remove(actor);
		actorsList.Remove(actor);
		deadBodiesList.Add(actor);	
	}
	
	/// <summary>
	/// Removing DEAD drops the body from deadBodiesList; a risen actor goes back into
	/// charactersList and actorsList, the player is not put back.
	/// </summary>
	private void OnDeadTagRemoved( GameObject go, string tag ){
		if (tag != "DEAD") return;
	
		Actor actor = go.GetComponent<Actor>();
		if (actor == null){
		
			PlayerCharacter playerCharacter = go.GetComponent<PlayerCharacter>();
			if (playerCharacter == null) return;
			
			deadBodiesList.Remove(playerCharacter);
			return;
		}
		
		deadBodiesList.Remove(actor);
		charactersList.Add(actor);
		actorsList.Add(actor);
	}

	public void Launch(){
		playerCharacter.Launch();
		
		foreach (Actor actor in actorsList){
		
			actor.Launch();
		}
	
	}

	public void Stop(){
		foreach (Actor actor in actorsList){
		
			actor.Stop();
		}
		
	}

	public IEnumerable<Actor> GetAllActors(){
		return actorsList;
	}

	public IEnumerable<CharacterBase> GetAllCharacters()
	{
		return charactersList;
	}

	public IEnumerable<CharacterBase> GetAllCharactersInRadius(Transform p, float radius){
	
		return GetAllCharacters().Where(
			i => {
				// Strict comparison: a character exactly at radius is excluded, unlike the
				// inclusive sight check in IsCharacterVisibleByAnyone.
				return Vector3.Distance(p.position, i.transform.position) < radius;
				} 		);
	}
	
	public IEnumerable<Actor> GetAllActorsInRadius(Transform p, float radius){
	
		return GetAllActors().Where(
			i => {
				return Vector3.Distance(p.position, i.transform.position) < radius;
				} 		);
	}

	public IEnumerable<CharacterBase> GetAllCharactersInRadiusWithTags(Transform p, float radius, IEnumerable<string> tags ){
	
		return GetAllCharactersInRadius(p, radius).Where( a=> a.gameObject.HasTags(tags.ToList()) );	
	}
	
	public IEnumerable<CharacterBase> GetAllCharactersInRadiusWithTags(Transform p, float radius, string tag ){
	
		return GetAllCharactersInRadius(p, radius).Where( a=> a.gameObject.HasTag(tag) );	
	}

	public IEnumerable<CharacterBase> GetAllCharactersWithTag(string tag){
		return GetAllCharacters().Where(a=> a.gameObject.HasTag(tag) );
	}
	
	public IEnumerable<CharacterBase> GetNearestCharactersToPoint(Transform p){
		// Ordered by squared distance, which ranks the same as true distance without a square
		// root; DEAD characters are then filtered out.
		return GetAllCharacters().OrderBy( i => (i.transform.position - p.transform.position).sqrMagnitude).Where( c => !c.gameObject.HasTag("DEAD"));
	}
	
	public IEnumerable<CharacterBase> GetAllDeadBodies(){

		// Bodies tagged BODY_BAGGED are hidden here, but GetAllDeadBodiesInRadius does not filter
		// them.
		return deadBodiesList.Where( i=> !i.gameObject.HasTag("BODY_BAGGED"));
	}
	
	public IEnumerable<CharacterBase> GetAllDeadBodiesInRadius(Transform p, float radius){
	
		// A null transform yields null, not an empty sequence, so callers must check for it.
		if (p == null) return null;
			
		return deadBodiesList.Where(
			deadBody => {
				return Vector3.Distance(p.position, deadBody.transform.position) < radius;
				} 		);
	}

	public IEnumerable<CharacterBase> GetAllSuspects(){
		return GetAllCharacters().Where( i=> i.gameObject.HasTag("SUSPECT"));
	}

	public CharacterBase GetCharacterWithTag( string tag ){
		return GetAllCharacters().Where( c=> c.gameObject.HasTag(tag)).FirstOrDefault();
	}

	public bool IsCharacterVisibleByAnyone( CharacterBase character ){

		foreach (var actor in actorsList){
			// Only actors look; the player never counts. The distance test runs first, and &&
			// skips CanSeeCharacter when the target is beyond sightRadius (inclusive). With no
			// actors the result is false.
			if (Vector3.Distance( actor.sensor.lookPoint.position, character.raycastingPoint.position) <= actor.sensor.sightRadius && actor.sensor.CanSeeCharacter(character)){
				return true;
			}	
		}

		return false;
	}
	
	public void ScareAllCharactersAroundPoint( Transform point, float radius ){
	
		if (point == null) return;
		
		// Only Actors that can see the point panic, whereas AlertAllCharactersAroundPoint panics
		// every ActorAi in range without a sight check.
		var charactersAroundPoint = GetAllCharactersInRadius( point, radius).Where( c=> !c.gameObject.HasTag("DEAD") );
		
		foreach(var c in charactersAroundPoint){
			Actor actor = c.GetComponent<Actor>();
			if (actor != null && actor.sensor.CanSeePoint(point)){
				actor.ai.SendPanicEvent();	
			}
		}
	}
	
	public void AlertAllCharactersAroundPoint( Transform point, float radius ){
		var charactersAroundPoint = GetAllCharactersInRadius( point, radius);
		
		foreach( var c in charactersAroundPoint){
			var actorAi = c.GetComponent<ActorAi>();
			
			if ( actorAi != null){
				actorAi.SendPanicEvent();
			}
		}
		
		
	}
	
	public Actor Spawn( GameObject cgo, Vector3 position){
	
		Actor actor = Instantiate( cgo, position, Quaternion.identity).GetComponent<Actor>();
		
		// Added to the lists before Init and Launch, so the new actor is already found by queries
		// while it initializes.
		actorsList.Add(actor);
		charactersList.Add(actor);
		
		actor.Init();
		actor.Launch();
		
		interactables.RegisterInteractabe(actor.GetComponent<InteractableObject>());
		
		return actor;
	}
	
	public void RemoveFromGame( Actor actor ){
		
		// Called while the actor is still in every list and registry; removal, the callback and
		// destruction follow in that order.
		actor.OnRemoveFromGame();
	
		actorsList.Remove(actor);
		charactersList.Remove(actor);
		deadBodiesList.Remove(actor);
		
		interactables.UnregisterInteractable(actor.GetComponent<InteractableObject>());
		
		if ( onActorRemovedFromGame != null ){
			onActorRemovedFromGame( actor );
		}
		
		// Object.Destroy takes effect at the end of the frame, so callback handlers still get a
		// live object.
		Object.Destroy( actor.gameObject);
	}
	
	/// <summary>
	/// An arrested actor is removed from the game entirely; an arrested player is only hidden, and
	/// the episode controller handles the outcome.
	/// </summary>
	public void ProcessCharacterArrest( CharacterBase liftedCharacter){
		
		Actor actor = liftedCharacter.GetComponent<Actor>();
		if ( actor != null ){
			RemoveFromGame( actor );
			return;
		}
				
		PlayerCharacter player = liftedCharacter.GetComponent<PlayerCharacter>();
		if ( player != null ) {
			liftedCharacter.animations.HideVisualPart();
			EpisodeController.instance.ProcessPlayerCharacterArrest();
		}
	}

}
