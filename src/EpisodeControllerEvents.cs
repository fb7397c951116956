/*
 * Spawns event prefabs under an "_Events" child and tracks them until OnEventEnded destroys them.
 * At most one police event and one ambulance event exist at a time: their properties act as slots
 * that only OnEventEnded clears, and while a slot is filled the matching Call method returns
 * without doing anything. Police cooldown starts at copDefaultCooldown and grows by
 * copCooldownIncrement each time IncreaseCopsDifficulty is called.
 */
using System.Collections.Generic;
using NodeCanvas.Framework.Internal;
using UnityEngine;
using Sabresaurus.SabreCSG;
using NodeCanvas.StateMachines;
using NodeCanvas.Framework;
using MeltaRa.AllTheTags.Internal;
using CustomExtensions;

public class EpisodeControllerEvents : EpisodeControllerBase  {

	private Transform eventsRoot;

	public List<GameObject> policeEventPrefabs;
	public List<GameObject> ambulanceEventPrefabs;
	
	public PoliceEvent policeEvent{ get; private set; }
	public EventBase ambulanceEvent { get; private set; }

	public float copDefaultCooldown = 10;
	public float copCooldownIncrement = 5;
	private float copCooldown;
	
	private FSMOwner levelFsmOwner;
	
	private readonly List<EventBase> activeEvents = new List<EventBase>();
	
	public TransportQueue transportQueue;
	
	public void Init(){
		
		//Events parent go
		MonoBehaviourExtensions.FindOrCreateChildTransform(this.gameObject, "_Events", ref eventsRoot);
		
		// Reuses an FSMOwner already on this object, so repeated Init calls do not stack
		// components.
		levelFsmOwner = gameObject.HasComponent<FSMOwner>() ? gameObject.GetComponent<FSMOwner>() : gameObject.AddComponent<FSMOwner>();
		
		//transport queue
		
		transportQueue.Init();
		
		// Init resets difficulty; with the defaults 10 and 5, two IncreaseCopsDifficulty calls
		// give 20.
		copCooldown = copDefaultCooldown;
	}
	
	public void Launch(){
	
	}
	
	public void CallAmbulance(){
		if (this.ambulanceEvent != null) return;
		
		// Only the first prefab in the list is ever spawned.
		var ambulanceEventObj = Instantiate( ambulanceEventPrefabs[0], this.eventsRoot );
		
		EventBase ambulanceEvent = ambulanceEventObj.GetComponent<EventBase>();
		activeEvents.Add( ambulanceEvent );
		
		this.ambulanceEvent = ambulanceEvent;
		
		ambulanceEvent.Init();
		ambulanceEvent.StartEvent();
		
	}

	public void IncreaseCopsDifficulty(){
		copCooldown+=copCooldownIncrement;
	}

	public void CallPolice(CharacterBase suspect) {
		CallPolice(suspect, copCooldown);
	}
	
	public void CallPolice(CharacterBase suspect, float cooldown){
		
		//enable police is needed only
		if (this.policeEvent!= null) return;
		
		var policeEventObj = Instantiate( policeEventPrefabs[0], this.eventsRoot );
		this.sounds.PlaySoundById("PoliceSiren");
			
		PoliceEvent policeEvent = policeEventObj.GetComponent<PoliceEvent>();
		activeEvents.Add( policeEvent );
		
		this.policeEvent = policeEvent;
		// Cooldown and suspect are assigned before Init and StartEvent, so the event can read them
		// while starting.
		policeEvent.cooldown = cooldown;
		policeEvent.suspect = suspect;
		
		policeEvent.Init();
		
		policeEvent.StartEvent();
				
	}
	
	public void SetSuspect( CharacterBase suspect ){
		if ( policeEvent != null  && suspect != null ){
			policeEvent.suspect = suspect;
		}
	}
	
	public CharacterBase GetSuspect(){
		return policeEvent == null ? null : policeEvent.suspect;
	}
	
	public void SendEventToFsmOwners<T>(string eventName, T value ){
		// Sent as a NodeCanvas global event to graphs in general, not only to levelFsmOwner.
		Graph.SendGlobalEvent( eventName, value );
	}

	public void StartEvent(GameObject eventGo){
		var eventObj = Instantiate( eventGo, this.eventsRoot );
		
		EventBase _event = eventObj.GetComponent<EventBase>();
		activeEvents.Add( _event );
		
		_event.Init();
		_event.StartEvent();
	}
	
	public void OnEventEnded( EventBase endedEvent){
		activeEvents.Remove( endedEvent );
		
		// Clears whichever slot held this event so that CallPolice or CallAmbulance can start a
		// new one.
		if ( policeEvent == endedEvent ){
			policeEvent = null;
		}
		
		if ( ambulanceEvent == endedEvent ){
			ambulanceEvent = null;
		}
		
		Destroy( endedEvent.gameObject );
	}

}
