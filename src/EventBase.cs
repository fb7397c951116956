/*
 * Base for game events: subclasses prepare in Init and run in StartEvent, and EndEvent reports
 * completion to the episode's event controller.
 */
using UnityEngine;

public abstract class EventBase : MonoBehaviour
{
	public abstract void Init ();

	public abstract void StartEvent ();

	public virtual void EndEvent ()
	{
		EpisodeController.instance.events.OnEventEnded (this);
	}
}
