using UnityEngine;

[System.Serializable]
public class PlayerLookAtAction : ActionBase {

	[SerializeField]
	public Transform lookPoint;

	public override void Execute()
	{
		// Finishes at once.
		isFinished = true;
	}
}
