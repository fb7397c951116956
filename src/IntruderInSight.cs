/*
 * A condition that returns false on ordinary checks. It succeeds only through a CHECK_SENSOR event
 * while active, when the agent's ActorSensor reports a visible intruder.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Name("Intruder In Sight")]
[EventReceiver("OnCustomEvent")]
[Category("PartyHard2")]
public class IntruderInSight : ConditionTask<GraphOwner> {

	ActorSensor sensor;

	protected override string OnInit() 
	{
		sensor = agent.gameObject.GetComponent<ActorSensor>();
		if (sensor == null) 
		{
			return "ActorSensor is missing on " + agent.gameObject.name;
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
			var intruder = sensor.GetVisibleIntruder();
			if (intruder == null) 
			{
				return;
			}

			// Stores the intruder's CharacterBase as targetCharacter for later nodes of the graph.
			blackboard.SetValue("targetCharacter", intruder.gameObject.GetComponent<CharacterBase>());
			YieldReturn(true);
		}
	}
}
