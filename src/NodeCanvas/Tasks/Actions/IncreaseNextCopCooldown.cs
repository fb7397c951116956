/*
 * Raises the cops difficulty on the episode's event controller and succeeds in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Emergencies")]
	[Name("Increase Cop Cooldown")]
	public class IncreaseNextCopCooldown : ActionTask
	{
		protected override void OnExecute()
		{
			EpisodeController.instance.events.IncreaseCopsDifficulty();
			EndAction(true);
		}
	}
}
