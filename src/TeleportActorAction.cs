/*
 * Teleports the actor to the movement point's position through its movement component. Missing
 * references skip the move but still finish.
 */
using UnityEngine;

public class TeleportActorAction : ActionBase {

	[DrawInNodeEditor("Actor")]
	public Actor actor;

	[DrawInNodeEditor("Teleport Position")]
	public MovementPoint teleportPosition;

	public override void Execute()
	{
		if (actor != null && teleportPosition != null) 
		{
			actor.movement.TeleportTo(teleportPosition.transform.position);
		}

		isFinished = true;
	}
}
