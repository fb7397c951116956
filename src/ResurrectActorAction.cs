using UnityEngine;

[System.Serializable]
public class ResurrectActorAction : ActionBase {

	[SerializeField]
	public Actor actor;

	public override void Execute()
	{
		if (actor != null) 
		{
		}

		// Finishes whether or not an actor is set.
		isFinished = true;
	}
}
