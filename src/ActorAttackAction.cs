/*
 * Makes an actor start a chosen attack on a target. It can hold the action list until that
 * attack's weapon hit.
 */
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
		if (target == null || actor == null) 
		{
			isFinished = true;
			return;
		}

		if (waitForEnd == false) 
		{
			isFinished = true;
		}
		else
		{
			isFinished = false;
			// Subscribed before Attack is called, so even a hit raised inside that call reaches
			// the callback.
			actor.attack.onWeaponHit += AttackFinishedCallback;
		}

		actor.attack.Attack(attackId, target);
	}

	/// <summary>
	/// Runs on the weapon hit of the attack started in Execute.
	/// </summary>
	private void AttackFinishedCallback() 
	{
		actor.attack.onWeaponHit -= AttackFinishedCallback;

		if (waitForEnd == true) 
		{
			isFinished = true;
		}
	}
}
