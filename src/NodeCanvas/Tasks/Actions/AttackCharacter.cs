/*
 * Behaviour-tree action that makes the agent run at a character and attack it. OnExecute caches
 * the target's components, reads the attack range and subscribes to weapon hits. OnUpdate then,
 * each frame, either closes in or attacks, and warns the target once it is near. OnStop removes
 * the subscription.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Name ("Attack Character")]
	[Category ("PartyHard2/Character")]
	public class AttackCharacter : ActionTask
	{
		public BBParameter<CharacterBase> attackTarget;
		public BBParameter<int> attackId = 0;
		public BBParameter<bool> untilKnocked = false;

		private Actor actor;
		private CharacterHealth targetHealth;
		private ActorAi targetAi;
		private float attackRange;
		private PlayerCharacter playerCharacter;
		/// <summary>
		/// Limits the attacked event to one per approach; each weapon hit clears it again.
		/// </summary>
		private bool attackEventSent = false;
		
		protected override void OnExecute ()
		{
			actor = agent.GetComponent<Actor> ();
			if (attackTarget.isNull) {
				EndAction(false);
				return;
			}
			playerCharacter = attackTarget.value.GetComponent<PlayerCharacter>();
			targetAi = attackTarget.value.gameObject.GetComponent<ActorAi> ();
			targetHealth = attackTarget.value.gameObject.GetComponent<CharacterHealth>();
			if (attackTarget.value.gameObject == agent.gameObject) {
				EndAction(false);
				return;
			}
			attackRange = actor.attack.AttackRange (attackId.value);
			// Subscribed only after every failure check passes; OnStop's removal does nothing when
			// this never ran.
			actor.attack.onWeaponHit += OnAttackHit;
		}

      	protected override void OnUpdate() {
      		// Gives up when the agent is carrying something, is knocked out, or the target is
      		// gone.
      		if (actor.carrier.CurrentLiftable != null 
      	    || actor.health.IsUnconcious()
      	    || attackTarget.value == null) {
				EndAction(false);
				return;
      		}
      		float distanceToTarget = Vector3.Distance (agent.transform.position, attackTarget.value.transform.position);

      		// Within 5 units the target is warned: a player is paused for 1, an AI target is told
      		// who attacks it, and whoever carries it is made to drop it.
      		if (distanceToTarget < 5) {
      			if (playerCharacter != null) { // stop player to allow player to avoid the attack before its to late
      				playerCharacter.movement.PauseFor( 1);
      			}
      			if (targetAi != null && !attackEventSent){
      				targetAi.SendAttackedEvent(agent.gameObject.GetComponent<CharacterBase>());
      				attackEventSent = true;
      			}
				CheckIfLiftedAndForceDrop();
      		}
			// With a range of 2, the agent attacks under 1.5 and keeps running otherwise.
			if (distanceToTarget < attackRange * 0.75f) {
				AttackTarget();
			} else {
				MoveToTarget();
			}

			if (targetHealth.IsDead ()) {
				EndAction(false);
			}
		}

		protected override void OnStop()
		{
			if (null != actor)
				actor.attack.onWeaponHit -= OnAttackHit;
		}

		private void CheckIfLiftedAndForceDrop() {
			Liftable liftable = attackTarget.value.GetComponent<Liftable>();
			if (liftable == null) return;
			if (!liftable.lifted) return;

			if (liftable.ownerCarrier != null) {
				liftable.ownerCarrier.GetComponent<ActorAi>().SendPanicEvent();
				liftable.ownerCarrier.ForceDrop();
			}
		}

		private void MoveToTarget() {
			actor.movement.MoveTo (attackTarget.value.transform, ActorMovement.ActorMovementSpeed.RUN);
		}

		private void AttackTarget() {
			actor.attack.Attack (attackId.value, attackTarget.value.gameObject);
			actor.movement.Stop ();
			// With untilKnocked set, the action keeps attacking on later frames until the target
			// is unconscious; otherwise one attack ends it.
			if (untilKnocked.value) {
				if (targetHealth.IsUnconcious()) {
					EndAction (true);
				}
			} else {
				EndAction (true);
			}
		}

		private void OnAttackHit () {
			attackEventSent = false;
		}
    }
}
