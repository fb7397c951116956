/*
 * Sends the actor at fast run toward the location node farthest from it, then stops it after a
 * random time and succeeds. OnStop stops the timer coroutine if the task ends early.
 */
using System;
using System.Collections;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Flee")]
	[Category("PartyHard2")]
	public class FleeFromPosition : ActionTask
	{
		public float fleeMaxTimer = 5.0f;

		private Actor actor;

		private Coroutine fleetTimer;

		protected override void OnExecute()
		{
			actor = agent.GetComponent<Actor>();

			if (null == actor)
			{
				EndAction(false);
				return;
			}

			var node = Location.current.nodes.GetAllNodes().OrderByDescending(n => (n.transform.position - agent.transform.position).sqrMagnitude).FirstOrDefault();
			actor.movement.MoveTo(node.transform, ActorMovement.ActorMovementSpeed.FAST_RUN);

			fleetTimer = StartCoroutine(PanicTimer());
		}

		protected override void OnStop()
		{
			if (null != fleetTimer)
				StopCoroutine(fleetTimer);
		}

		IEnumerator PanicTimer()
		{
			// Waits between 70% and 100% of fleeMaxTimer: with 5 s, anywhere from 3.5 s up to 5 s.
			yield return new WaitForSeconds(fleeMaxTimer * 0.7f + fleeMaxTimer * 0.3f * UnityEngine.Random.value);

			actor.movement.Stop();

			EndAction(true);
		}
	}
}
