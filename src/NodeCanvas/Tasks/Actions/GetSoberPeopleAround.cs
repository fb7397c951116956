/*
 * Writes to "pushTarget" the first character within the actor's sight radius that is neither the
 * actor itself nor tagged BOUNCER, and succeeds. The task fails when the agent has no Actor or
 * nobody qualifies, and the blackboard is left unchanged then.
 */
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using MeltaRa.AllTheTags.Internal;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Selector")]
	[Name("Get Sober People Around Character")]
	public class GetSoberPeopleAround : ActionTask
	{
		private Actor actor;
		protected override void OnExecute()
		{
			actor = agent.gameObject.GetComponent<Actor>();
			if (null == actor)
			{
				EndAction(false);
				return;
			}

			var character =
				EpisodeController.instance.characters.GetAllCharactersInRadius(actor.transform, actor.sensor.sightRadius)
				.Where(a => a != actor && !a.gameObject.HasTag("BOUNCER")).FirstOrDefault();

			if (null == character)
			{
				EndAction(false);
				return;
			}

			blackboard.SetValue("pushTarget", character);
			EndAction(true);
		}
	}
}
