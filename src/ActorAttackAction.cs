using UnityEngine;

public class ActorAttackAction : ActionBase {

	[SerializeField]
	public Actor actor;

	[SerializeField]
	public GameObject target;

	[SerializeField]
	public int attackId;

	[SerializeField]
	public bool waitForEnd = true;

	public override void Execute()
	{
		// Missing target or actor finishes at once.
		if (target == null || actor == null) 
		{
			isFinished = true;
			return;
		}

		if (waitForEnd == false) 
		{
			isFinished = true;
		}
	}

	private void AttackFinishedCallback() 
	{
		
		// Sets the finished flag only when waiting for the end.
		if (waitForEnd == true) 
		{
			isFinished = true;
		}
	}
}
