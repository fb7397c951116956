/*
 * Clears the emotion shown on the agent's CharacterHud and succeeds, or fails at once when the
 * agent has no such component.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Alerts")]
	[Name("Hide Alert Sign")]
	public class HideAlert : ActionTask
	{
		private CharacterHud hud;

		protected override void OnExecute()
		{
			hud = agent.gameObject.GetComponent<CharacterHud>();

			if (null == hud)
			{
				EndAction(false);
			}
			else
			{
				hud.ResetEmotion();
				EndAction(true);
			}
		}
	}
}
