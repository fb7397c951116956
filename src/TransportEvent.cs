/*
 * Runs one visit by a transport. StartEvent instantiates the prefab, passes it the characters and
 * calls Enter with the queue. Once the transport has entered, the event either sends it straight
 * back or, with waitForCharactersTorReturn set, waits until the spawned actors have returned or
 * died. When the transport leaves, the event ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TransportEvent : EventBase
{
	public GameObject transportPrefab;
	public bool waitForCharactersTorReturn;
	public List<GameObject> charactersToSpawn;

	TransportQueue transportQueue;

	[ReadOnly] public TransportBase currentTransport;

	public override void Init ()
	{
		transportQueue = EpisodeController.instance.events.transportQueue;
	}

	public override void StartEvent ()
	{
		// Enter moves the object to the queue entrance, so this far-off spawn point only matters
		// until then.
		var transportObject = Instantiate (transportPrefab, new Vector3 (10000, 10000, 10000), Quaternion.identity);

		currentTransport = transportObject.GetComponent<TransportBase>();
		currentTransport.Init (charactersToSpawn);
		currentTransport.onTransportEntered += OnTransportEntered;
		currentTransport.onTransportLeft += EndEvent;

		if (waitForCharactersTorReturn)
		{
			currentTransport.onAllActorsReturned += ReturnTransport;
		}

		currentTransport.Enter (transportQueue);
	}

    void OnTransportEntered()
    {
		if (!waitForCharactersTorReturn)
		{
			ReturnTransport ();
			return;
		}
		StartCoroutine (CheckCharactersDeath ());
	}

	IEnumerator CheckCharactersDeath ()
	{
		// The loop waits while any non-null spawned actor is alive. If everyone returns first,
		// ReturnTransport stops this coroutine through StopAllCoroutines.
		while (currentTransport.spawnedActors.Where (a => a != null).Any (a => !a.health.IsDead ()))
		{
			yield return null;
		}

		if (currentTransport.spawnedActors.Where (a => a != null).All (a => a.health.IsDead ()))
        {
            OnSpawnedCharactersDeath ();
        }
	}

	public virtual void OnSpawnedCharactersDeath ()
	{
		ReturnTransport ();
	}

    void ReturnTransport ()
    {
		// Stopping coroutines here ends CheckCharactersDeath, so a later death check can't call
		// Leave a second time.
		StopAllCoroutines ();
        currentTransport.Leave ();
    }
}
