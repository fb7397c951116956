/*
 * Marks the target body as bagged, swaps its REPORTED tag for BODY_BAGGED and succeeds, while a
 * null target fails. With REPORTED removed, GetNearestReportedBody no longer chooses this body.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using MeltaRa.AllTheTags.Internal;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Emergencies")]
	[Name("Put Body In Bag")]
	public class PutBagOnBody : ActionTask
	{
		public BBParameter<CharacterBase> target;
		protected override void OnExecute()
		{
			if(null == target.value)
			{
				EndAction(false);
				return;
			}

			target.value.animations.MarkInBag();
			target.value.gameObject.AddTag("BODY_BAGGED");
			target.value.gameObject.RemoveTag("REPORTED");

			EndAction(true);
		}
	}
}
