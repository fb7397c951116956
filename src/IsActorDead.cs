/*
 * Passes when the target's Actor is dead, or the agent's own Actor when no target Actor was found.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Name("Is Character Dead")]
[Category("PartyHard2")]
public class IsActorDead : ConditionTask<GraphOwner> {

	public BBParameter<CharacterBase> target;
	Actor actor;
	Actor targetActor;

	protected override string OnInit() 
	{
		actor = agent.gameObject.GetComponent<Actor>();
		// The target is read once at init, so OnCheck does not see a later change to the target
		// value.
		if (target.value != null) 
		{
			targetActor = target.value.GetComponent<Actor>();
		}
		if (actor == null) 
		{
			return "Actor is missing on " + agent.gameObject.name;
		}
		return null;
	}

	protected override bool OnCheck()
	{
		return targetActor != null ? targetActor.health.IsDead() : actor.health.IsDead();
	}
}
