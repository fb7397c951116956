/*
 * Walks the actor to the target character. Once within 1.5 units, it applies drugEffect to the
 * target's CharacterEffects, shows a dollar sign over the actor and succeeds. The task fails if
 * the target is missing at start or disappears on the way.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Character")]
	[Name("Give Drugs To Character")]
	public class PushDrugs : ActionTask
	{
		public BBParameter<CharacterEffect> drugEffect;
		public BBParameter<CharacterBase> target;

		private Actor actor;

		protected override void OnExecute()
		{
			actor = agent.gameObject.GetComponent<Actor>();

			if(null == target.value || null == actor)
			{
				EndAction(false);
			}
			else
			{
				actor.movement.MoveTo(target.value.transform, ActorMovement.ActorMovementSpeed.FAST_WALK);
			}
		}

		protected override void OnUpdate()
		{
			if (null == target.value)
			{
				EndAction(false);
				return;
			}

			if (Vector3.Distance(actor.transform.position, target.value.transform.position) < 1.5f)
			{
				target.value.GetComponent<CharacterEffects>().ApplyEffect(drugEffect.value);
				actor.hud.ShowDollarSign();
				EndAction(true);
			}
			else
			{
				// Later frames move toward the target's current position without passing a speed.
				actor.movement.MoveTo(target.value.transform.position);
			}
		}
	}
}
