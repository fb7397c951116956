/*
 * Looks up a character carrying the given tag and writes it to the blackboard variable named by
 * intoVar, succeeding when one is found. On a miss the variable is set to null, so no earlier
 * result stays behind.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using MeltaRa.AllTheTags.Internal;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Selector")]
	[Name("Get Character With Tag")]
	public class GetCharacterWithTag : ActionTask
	{
		public BBParameter<string> tag;
		public string intoVar;

		protected override void OnExecute()
		{
			if (null == intoVar)
			{
				EndAction(false);
				return;
			}

			var c = EpisodeController.instance.characters.GetCharacterWithTag(tag.value);

			if (null != c)
			{
				blackboard.SetValue(intoVar, c);
				EndAction(true);
			}
			else
			{
				blackboard.SetValue(intoVar, null);
				EndAction(false);
			}
		}
	}
}
