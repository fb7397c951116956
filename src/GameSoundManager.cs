/*
 * Relays in-game sounds to subscribed objects. Each GameObject registers one callback, and
 * ProduceSound calls every callback whose object lies within force units of the sound's source.
 * The singleton is looked up by an object name that Awake assigns to its own object.
 */
using System.Collections.Generic;
using NodeCanvas.StateMachines;
using ParadoxNotion.Design;
using UnityEngine;

public class GameSoundManager : MonoBehaviour
{
	public delegate void OnSoundHeard (GameObject soundSource);

	Dictionary<GameObject, OnSoundHeard> listeners = new Dictionary<GameObject, OnSoundHeard> ();

	public static GameSoundManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.Find ("_GameSoundManager").GetComponent<GameSoundManager> ();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	private static void ResetSingleton ()
	{
		_instance = null;
	}

	private static GameSoundManager _instance;

	public void Awake ()
	{
		gameObject.name = "_GameSoundManager";
	}

	public void Subscribe (GameObject go, OnSoundHeard callback)
	{
		// Assigning through the indexer replaces any earlier callback for the same object instead
		// of adding another.
		listeners [go] = callback;
	}

	public void UnSubscribe (GameObject go)
	{
		listeners.Remove (go);
	}

	public void ProduceSound (GameObject go, float force)
	{
		foreach (var subscription in listeners)
		{
			var listenerGo = subscription.Key;
			var listenerCallback = subscription.Value;

			// force works as a radius in world units, inclusive: a force of 100 reaches listeners
			// up to 100 units away. A subscribed source also hears its own sound, at distance 0.
			if (Vector3.Distance (listenerGo.transform.position, go.transform.position) <= force)
			{
				listenerCallback (go);
			}
		}
	}
}
