using MeltaRa.AllTheTags.Internal;
using UnityEngine;

[System.Serializable]
public class ResurrectActorAction : ActionBase {

	[SerializeField]
	public Actor actor;

	public override void Execute()
	{
		if (actor != null) 
		{
			// Undoes a death: full health, no DEAD tag, no longer a body to carry, moving and
			// thinking again.
			actor.health.currentHealth = actor.health.maxHealth;
			actor.gameObject.RemoveTag("DEAD");
			actor.GetComponent<Liftable>().liftable = false;
			actor.movement.ActivatePhysics();
			actor.ai.StartAi();
		}

		// Finishes whether or not an actor is set.
		isFinished = true;
	}
}
