/*
 * Passes when the target character's Liftable is lifted, unless the one carrying it is this agent.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Name("Is Character Lifted By Someone")]
[Category("PartyHard2")]
public class IsCharacterLifted : ConditionTask<GraphOwner> {

	public BBParameter<CharacterBase> target;
	Liftable liftable;
	Actor actor;

	protected override string OnInit() 
	{
		actor = agent.gameObject.GetComponent<Actor>();

		// A missing target and a missing Actor both report the same init error.
		if (target.value == null || actor == null) 
		{
			return "Target not specified";
		}

		liftable = target.value.gameObject.GetComponent<Liftable>();
		if (liftable == null) 
		{
			return "Liftable is missing on " + target.value.gameObject.name;
		}

		return null;
	}

	protected override bool OnCheck()
	{
		Liftable actorLifable = actor.carrier.CurrentLiftable;
		// Being carried by this agent itself does not count as lifted.
		if (actorLifable != null && actorLifable == liftable) { return false; }
		return liftable.lifted;
	}
}
