/*
 * Removes the given tag from the target character, or from the agent's own GameObject when no
 * target is set, and always succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using MeltaRa.AllTheTags.Internal;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Tags")]
	[Name("Remove Tag From Character")]
	public class RemoveTag : ActionTask
	{
		public BBParameter<CharacterBase> target;
		public BBParameter<string> tag;

		protected override void OnExecute()
		{
			if (null == target.value)
			{
				agent.gameObject.RemoveTag(tag.value);
			}
			else
			{
				target.value.gameObject.RemoveTag(tag.value);
			}

			EndAction(true);
		}
	}
}
