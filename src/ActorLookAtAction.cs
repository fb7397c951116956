/*
 * Turns an actor to face a point, or the player's position when no look point is set, and finishes
 * at once.
 */
using UnityEngine;

[System.Serializable]
public class ActorLookAtAction : ActionBase {

	[SerializeField]
	public Actor actor;

	[SerializeField]
	public Transform lookPoint;

	public override void Execute()
	{
		if (actor != null) 
		{
			Vector3 lookPosition = lookPoint != null ? lookPoint.position : 
				EpisodeController.instance.characters.playerCharacter.transform.position;

			actor.movement.LookAt(lookPosition);
		}

		isFinished = true;
	}
}
