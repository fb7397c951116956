/*
 * Picks the dead body nearest the agent that is tagged REPORTED but not LOCKED and writes it to
 * "currentBody", succeeding when one is found. With no such body, "currentBody" is set to null and
 * the task fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using System.Linq;
using MeltaRa.AllTheTags.Internal;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Emergencies")]
	[Name("Get Nearest Reported Body")]
	public class GetNearestReportedBody : ActionTask
	{
		protected override void OnExecute()
		{
			var bodies = EpisodeController.instance.characters.GetAllDeadBodies();
			var body = bodies.Where(b => b.gameObject.HasTag("REPORTED") && !b.gameObject.HasTag("LOCKED")).OrderBy(b => Vector3.Distance(agent.transform.position, b.transform.position)).FirstOrDefault();

			if(null != body)
			{
				blackboard.SetValue("currentBody", body);

				EndAction(true);
			}
			else
			{
				blackboard.SetValue("currentBody", null);

				EndAction(false);
			}
		}
	}
}
