/*
 * Passes while the agent's carrier holds a liftable. OnInit reports an error if the agent has no
 * Actor.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Name("Is Carrying Liftable")]
[Category("PartyHard2")]
public class IsCarryingLiftable : ConditionTask<GraphOwner> {

	Actor actor;

	protected override string OnInit() 
	{
		actor = agent.gameObject.GetComponent<Actor>();
		if (actor == null) 
		{
			return "Actor is missing on " + agent.gameObject.name;
		}
		return null;
	}

	protected override bool OnCheck()
	{
		return actor.carrier.CurrentLiftable != null;
	}
}
