/*
 * Activates or deactivates an actor according to newState. With no actor, isFinished is left as it
 * was, initially true.
 */
using UnityEngine;

public class ActivateDeactivateActorAction : ActionBase {

	[SerializeField]
	public Actor actor;

	[SerializeField]
	public bool newState;

	public override void Execute()
	{
		if (actor != null) 
		{
			if (newState == true) 
			{
				actor.Activate();
			}
			else 
			{
				actor.Deactivate();
			}

			isFinished = true;
		}
	}
}
