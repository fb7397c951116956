/*
 * A condition that never passes on a normal check. Instead it succeeds from a CHECK_SENSOR custom
 * event while the task is active, when the actor's sensor sees a dead body tagged neither REPORTED
 * nor BODY_BAGGED. The first such body is stored in the blackboard as deadBody.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;
using System.Linq;
using MeltaRa.AllTheTags.Internal;

[Name("Dead Body Spotted")]
[EventReceiver("OnCustomEvent")]
[Category("PartyHard2")]
public class DeadBodyInSight : ConditionTask<GraphOwner> {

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
		return false;
	}

	public void OnCustomEvent(EventData e) 
	{
		if (isActive == false) { return; }
		if (e.name == "CHECK_SENSOR") 
		{
            var deadBody = actor.sensor.GetVisibleDeadBody().FirstOrDefault(b => !AllTheTags.HasTag(b.gameObject, "REPORTED") && !AllTheTags.HasTag(b.gameObject, "BODY_BAGGED"));
			if (deadBody == null) 
			{
				return;
			}

			blackboard.SetValue("deadBody", deadBody);
			YieldReturn(true);
		}
	}

}
