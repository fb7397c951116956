/*
 * Passes when the target character's GameObject carries the given tag. With no target value it
 * checks the agent's own GameObject instead, through AllTheTags.HasTag.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;
using MeltaRa.AllTheTags.Internal;

[Name("If Target (or Owner) Has Tag")]
[Category("PartyHard2")]
public class HasTags : ConditionTask<GraphOwner> {

	public BBParameter<CharacterBase> target;
	public BBParameter<string> tag;
	
	protected override bool OnCheck()
	{
        if (target.value != null)
        {
            return AllTheTags.HasTag(target.value.gameObject, tag.value);
        }
        else
        {
            return AllTheTags.HasTag(agent.gameObject, tag.value);
        }
	}
}
