/*
 * Shared logic for vehicles that bring characters into a level. Init stores the prefabs to spawn
 * and hooks RemoveFromScene onto leaving. Subclasses call OnEntered once they arrive, which spawns
 * the characters at the entrances in turn, and call OnLeft when they are gone. Actors that come
 * back through EnterTransport are removed from the game, and onAllActorsReturned fires once no
 * spawned actors remain.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class TransportBase : MonoBehaviour
{
	public delegate void OnAllActorsReturned ();

	public delegate void OnCharacterSpawned (Actor newelySpawnedActor);

	public delegate void OnTransportEntered ();

	public delegate void OnTransportLeft ();

	public List<Transform> charactersEntrances;

	public OnAllActorsReturned onAllActorsReturned;
	public OnTransportEntered onTransportEntered;
	public OnTransportLeft onTransportLeft;
	public OnCharacterSpawned onCharacterSpawned;

	public List<Actor> spawnedActors = new List<Actor> ();

	protected bool isDestroyed;
	public bool IsDestroyed { get { return isDestroyed; } }

	List<GameObject> charactersToSpawn;

	public void Init (List<GameObject> charactersToSpawn)
	{
		this.charactersToSpawn = charactersToSpawn;
		// Because this is added in Init, it runs before handlers added afterwards, such as
		// TransportEvent's EndEvent. Unity defers Destroy to the end of the frame, so those later
		// handlers still run.
		onTransportLeft += RemoveFromScene;
	}

	public virtual void OnEntered ()
	{
		SpawnCharacters ();

		if (onTransportEntered != null)
		{
			onTransportEntered ();
		}
	}

	public virtual void OnLeft ()
	{
		if (onTransportLeft != null)
		{
			onTransportLeft ();
		}
	}

	public void SpawnCharacters ()
	{
		var entranceIndex = 0;

		for (int i = 0; i < charactersToSpawn.Count; i++)
		{
			var character = charactersToSpawn[i];

			var actor = EpisodeController.instance.characters.Spawn (character, charactersEntrances[entranceIndex].position);
			spawnedActors.Add (actor);
			actor.sourceTransport = this;
			if (onCharacterSpawned != null)
			{
				onCharacterSpawned (actor);
			}

			// Entrances are used in rotation. With 5 characters and 2 entrances, the indices used
			// are 0, 1, 0, 1, 0.
			entranceIndex++;

			if (entranceIndex >= charactersEntrances.Count)
			{
				entranceIndex = 0;
			}
		}
	}

	public void EnterTransport (Actor actor)
	{
		if (spawnedActors.Contains (actor))
        {
            spawnedActors.Remove (actor);
        }

		// The actor is removed from the game even if it was not in spawnedActors.
		EpisodeController.instance.characters.RemoveFromGame (actor);

		// This fires every time an actor enters while the list is empty, not just once.
		if (spawnedActors.Count == 0 && onAllActorsReturned != null)
		{
			onAllActorsReturned ();
		}
	}

	/// <summary>
	/// A transport that drove out goes with its object; a wreck stays where it blew up.
	/// </summary>
	void RemoveFromScene ()
	{
		Destroy (isDestroyed ? (Object)this : gameObject);
	}

	public abstract void Enter (TransportQueue transportQueue);

	public abstract void Leave ();
}
