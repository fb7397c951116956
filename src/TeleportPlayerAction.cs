/*
 * Sets the player's transform position straight to the point, without going through a movement
 * component, and always finishes.
 */
using UnityEngine;

public class TeleportPlayerAction : ActionBase {

	[DrawInNodeEditor("Teleport Position")]
	public MovementPoint teleportPosition;

	public override void Execute()
	{
		if (teleportPosition != null) 
		{
			EpisodeController.instance.characters.playerCharacter.transform.position = teleportPosition.transform.position;
		}

		isFinished = true;
	}
}
