/*
 * Passes on the check where the police event is first seen gone, after it was active at init or on
 * an earlier check.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Name("Police Event Ended")]
[Category("PartyHard2")]
public class PoliceEventEnded : ConditionTask<GraphOwner> {

	bool currentlyInactive;

	protected override string OnInit() 
	{	
		currentlyInactive = EpisodeController.instance.events.policeEvent == null;
		return null;
	}

	protected override bool OnCheck()
	{
		if (currentlyInactive == false)
		{
			return currentlyInactive = EpisodeController.instance.events.policeEvent == null;
		}
		else 
		{
			// Keeps tracking the event, so a new police event arms the next pass.
			currentlyInactive = EpisodeController.instance.events.policeEvent == null;
			return false;
		}
	}
}
