/*
 * Stops an actor's AI and sends it to a movement point. It can hold the list until the actor
 * arrives.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MoveActorAction : ActionBase {

	[SerializeField]
	public Actor actor;
	
	[SerializeField]
	public MovementPoint movementPoint;

	[SerializeField]
	public bool waitForEnd = true;

	public override void Execute()
	{
		if (movementPoint == null || actor == null) 
		{
			isFinished = true;
			return;
		}

		actor.ai.StopAi();
		actor.movement.MoveTo(movementPoint.transform);
		WaitOrFinish();
	}

	private void WaitOrFinish() 
	{
		if (waitForEnd == true) 
		{
			isFinished = false;
			StartCoroutine(CheckReach());
		}
		else 
		{
			isFinished = true;
		}
	}

	/// <summary>
	/// Polls IsArrived once per frame. The AI is not restarted here on arrival.
	/// </summary>
	public IEnumerator CheckReach() 
	{
		while (actor.movement.IsArrived() == false) 
		{
			yield return null;
		}
		isFinished = true;
	}
}
