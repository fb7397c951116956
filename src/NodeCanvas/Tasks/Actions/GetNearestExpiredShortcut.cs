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
			// Takes the first expired shortcut in FindObjectsOfType order, with no distance sort,
			// despite the task name.
			LevelShortcut s = Object.FindObjectsOfType<LevelShortcut>().ToList().FirstOrDefault(o => o.expired);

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
