using UnityEngine;

public class TeleportPlayerAction : ActionBase {

	[DrawInNodeEditor("Teleport Position")]
	public MovementPoint teleportPosition;

	public override void Execute()
	{
		// Finishes at once.
		isFinished = true;
	}
}
