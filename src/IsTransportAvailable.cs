/*
 * Passes when the agent's Actor has a source transport that is not destroyed. A missing transport
 * fails the check instead of raising an error.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Name("Is Transport Available")]
[Category("PartyHard2")]
public class IsTransportAvailable : ConditionTask<GraphOwner> {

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
		if (actor.sourceTransport == null) { return false; }
		return !actor.sourceTransport.IsDestroyed;
	}
}
