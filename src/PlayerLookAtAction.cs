using UnityEngine;

[System.Serializable]
public class PlayerLookAtAction : ActionBase {

	[SerializeField]
	public Transform lookPoint;

	public override void Execute()
	{
		if (lookPoint != null) 
		{
			// Turns only around the vertical axis, as walking does.
			Transform player = EpisodeController.instance.characters.playerCharacter.transform;
			player.LookAt(new Vector3(lookPoint.position.x, player.position.y, lookPoint.position.z));
		}

		// Finishes at once.
		isFinished = true;
	}
}
