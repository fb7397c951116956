/*
 * Passes while the character's Liftable has its liftable flag set. The Liftable is looked up once
 * at init, and a missing one is reported as an init error.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Name("Character Liftable")]
[Category("PartyHard2")]
public class TargetLiftable : ConditionTask<GraphOwner> {

	public BBParameter<CharacterBase> character;

	Liftable characterLiftable;

	protected override string OnInit() 
	{
		characterLiftable = character.value.gameObject.GetComponent<Liftable>();
		if (characterLiftable == null) 
		{
			return "Liftable is missing on " + character.value.gameObject.name;
		}
		return null;
	}

	protected override bool OnCheck()
	{
		return characterLiftable.liftable;
	}
}
