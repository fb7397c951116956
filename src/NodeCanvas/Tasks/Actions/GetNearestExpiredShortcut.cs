/*
 * Finds the expired LevelShortcut nearest the agent among the scene's objects and stores its
 * GameObject in "expiredShortcut", succeeding if one exists. Otherwise the variable is cleared to
 * null and the task fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using System.Linq;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2")]
	[Name("Get Nearest Expired Shortcut")]
	public class GetNearestExpiredShortcut : ActionTask
	{
		protected override void OnExecute()
		{
			// Takes the expired shortcut nearest to the agent.
			LevelShortcut s = Object.FindObjectsOfType<LevelShortcut>().Where(o => o.expired).OrderBy(o => Vector3.Distance(agent.transform.position, o.transform.position)).FirstOrDefault();

			if (null != s)
			{
				blackboard.SetValue("expiredShortcut", s.gameObject);
				EndAction(true);
			}
			else
			{
				blackboard.SetValue("expiredShortcut", null);
				EndAction(false);
			}
		}
	}
}
