using UnityEngine;
using System.Collections;

[System.Serializable]
public class MovePlayerAction : ActionBase {
	
	[SerializeField]
	public MovementPoint movementPoint;

	[SerializeField]
	public bool waitForEnd = true;

	public override void Execute()
	{
		if (movementPoint == null) 
		{
			isFinished = true;
			return;
		}
		
		WaitOrFinish();
		StartCoroutine(WalkCor());
	}

	/// <summary>
	/// Walks the player straight to the point on its own ground plane at its walking speed, facing
	/// the way, and finishes on arrival.
	/// </summary>
	private IEnumerator WalkCor() 
	{
		Transform player = EpisodeController.instance.characters.playerCharacter.transform;
		float speed = EpisodeController.instance.characters.playerCharacter.movement.speed;
		Vector3 target = movementPoint.transform.position;
		target.y = player.position.y;

		while (player.position != target) 
		{
			player.LookAt(target);
			player.position = Vector3.MoveTowards(player.position, target, speed * Time.deltaTime);
			yield return null;
		}

		isFinished = true;
	}

	private void WaitOrFinish() 
	{
		if (waitForEnd == true) 
		{
			// Waiting leaves the action unfinished until WalkCor arrives.
			isFinished = false;
		}
		else 
		{
			isFinished = true;
		}
	}
}
