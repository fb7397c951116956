/*
 * Starts or stops an actor's AI according to newState. A null actor leaves isFinished unchanged.
 */
using UnityEngine;

public class SwitchAiAction : ActionBase {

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
				actor.ai.StartAi();
			}
			else 
			{
				actor.ai.StopAi();
			}

			isFinished = true;
		}
	}
}
