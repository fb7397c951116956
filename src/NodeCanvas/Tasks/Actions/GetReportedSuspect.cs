/*
 * Chooses which SUSPECT-tagged character goes into "suspectedCharacter". A suspect that also
 * carries the PLAYER tag wins, and every other suspect loses its SUSPECT tag. With no such suspect
 * the first one is taken, or null if there are none. The task always succeeds.
 */
using MeltaRa.AllTheTags.Internal;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using System.Linq;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Emergencies")]
	[Name("Get Reported Suspect")]
	public class GetReportedSuspect : ActionTask
	{
		protected override void OnExecute()
		{
			var suspects = EpisodeController.instance.characters.GetAllCharactersWithTag("SUSPECT");

			var findPlayer = suspects.FirstOrDefault(s => s.gameObject.HasTag("PLAYER"));

			if(null != findPlayer)
			{
				blackboard.SetValue("suspectedCharacter", findPlayer);

				foreach(CharacterBase c in suspects)
				{
					if (c != findPlayer)
						c.gameObject.RemoveTag("SUSPECT");
				}
			}
			else
			{
				blackboard.SetValue("suspectedCharacter", suspects.FirstOrDefault());
			}

			EndAction(true);
		}
	}
}
