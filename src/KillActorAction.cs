using UnityEngine;

[System.Serializable]
public class KillActorAction : ActionBase {

	[SerializeField]
	public Actor actor;

	public override void Execute()
	{
		if (actor != null) 
		{
			// Damage equal to the remaining health brings it to 0, as any death does.
			actor.health.DealDamage(actor.health.currentHealth);
		}

		// Finishes whether or not an actor is set.
		isFinished = true;
	}
}
