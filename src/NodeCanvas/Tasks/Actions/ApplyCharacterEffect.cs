/*
 * Behaviour-tree action that applies a character effect to the target's CharacterEffects component
 * or, when no target is set, to the agent's own Actor effects; it fails only when the effect is
 * missing.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
	[Category ("PartyHard2/Character")]
	[Name ("Apply Effect To Character")]
	public class ApplyCharacterEffect : ActionTask
	{
		public BBParameter<CharacterEffect> drugEffect;
		public BBParameter<CharacterBase> target;
		
		protected override void OnExecute ()
		{
			if (drugEffect.value == null) {
				EndAction(false);
				return;
			}

			if (target.value != null) {
				target.value.GetComponent<CharacterEffects>().ApplyEffect(drugEffect.value);
				EndAction(true);
				return;
			}

			agent.gameObject.GetComponent<Actor>().effects.ApplyEffect(drugEffect.value);
			EndAction(true);
		}
	}
}
