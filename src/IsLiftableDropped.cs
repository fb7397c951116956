/*
 * Passes once the agent's carrier no longer holds a liftable, but only if it held one when the
 * task initialized. Starting empty makes every check fail.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Name("Is Liftable Dropped")]
[Category("PartyHard2")]
public class IsLiftableDropped : ConditionTask<GraphOwner> {

	Actor actor;
	bool isEmpty;

	protected override string OnInit() 
	{
		actor = agent.gameObject.GetComponent<Actor>();
		if (actor == null) 
		{
			return "Actor is missing on " + agent.gameObject.name;
		}

		isEmpty = actor.carrier.CurrentLiftable == null;

		return null;
	}

	protected override bool OnCheck()
	{
		if (isEmpty) { return false; }

		return actor.carrier.CurrentLiftable == null;
	}
}
