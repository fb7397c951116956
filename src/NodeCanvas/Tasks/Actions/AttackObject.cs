/*
 * Behaviour-tree action that runs the agent to an object and attacks it each frame while it is
 * near enough, succeeding only when a weapon hit is reported.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Pathfinding;

namespace NodeCanvas.Tasks.Actions
{
	[Name ("Attack Object")]
	[Category ("PartyHard2")]
	public class AttackObject : ActionTask
	{
		public BBParameter <GameObject> attackTarget;
		public BBParameter <int> attackId;
		
		private Actor actor;
		private float attackRange;
		private bool attacking;

		protected override void OnExecute ()
		{
			actor = agent.GetComponent<Actor> ();
			if (attackTarget.value == null) {
				EndAction(false);
				return;
			}

			attackRange = actor.attack.AttackRange (attackId.value);
			actor.attack.onWeaponHit += OnHit;
			actor.movement.MoveTo (attackTarget.value.transform, ActorMovement.ActorMovementSpeed.RUN);
		}

		protected override void OnUpdate() {
			if (attackTarget.value == null) {
				EndAction(false);
				return;
			}

			float distanceToTarget = Vector3.Distance (agent.transform.position, attackTarget.value.transform.position);
			// With a range of 2, attacks start under 1.8.
			if (distanceToTarget < attackRange * 0.9f) {
				actor.attack.Attack (attackId.value, attackTarget.value.gameObject);
			}
    	}

		protected override void OnStop()
		{
			if (null != actor)
				actor.attack.onWeaponHit -= OnHit;
		}

    	/// <summary>
    	/// The hit event, not the distance check, ends the action, so a target that is never struck
    	/// keeps it running.
    	/// </summary>
    	private void OnHit() {
    		EndAction (true);
    	}
	}
}
