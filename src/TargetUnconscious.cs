/*
 * Passes while the character's CharacterHealth reports unconscious. The component is fetched once
 * at init from the character set then, and its absence is reported as an init error.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Name("Character Uncoscious")]
[Category("PartyHard2")]
public class TargetUnconscious : ConditionTask<GraphOwner> {

	public BBParameter<CharacterBase> character;

	CharacterHealth characterHealth;

	protected override string OnInit() 
	{
		characterHealth = character.value.gameObject.GetComponent<CharacterHealth>();
		if (characterHealth == null) 
		{
			return "CharacterHealth is missing on " + character.value.gameObject.name;
		}
		return null;
	}

	protected override bool OnCheck()
	{
		return characterHealth.IsUnconcious();
	}
}
