/*
 * Passes while EpisodeController has a non-null police event set.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Name("Is Police Event Active")]
[Category("PartyHard2")]
public class IsPoliceEventActive : ConditionTask<GraphOwner> {

	protected override bool OnCheck()
	{
		return EpisodeController.instance.events.policeEvent != null;
	}
}
