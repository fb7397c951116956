/*
 * Moves the actor to the location node given by the blackboard at the chosen speed, and succeeds
 * when the movement component reports arrival. OnStop halts movement, so the actor stands still
 * after the task ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Location Nodes")]
	[Name("Go To Location Node")]
	public class GoToPosition : ActionTask
	{
		public BBParameter<LocationNode> targetPosition;
		public ActorMovement.ActorMovementSpeed speed;
		private Actor actor;

		protected override void OnExecute()
		{
			actor = agent.gameObject.GetComponent<Actor>();

			if (null == actor.movement || null == targetPosition.value)
			{
				EndAction(false);
				return;
			}

			actor.movement.MoveTo(targetPosition.value.transform, speed);
		}

		protected override void OnStop()
		{
			if (null != actor.movement)
				actor.movement.Stop();
		}

		protected override void OnUpdate()
		{
			// Arrival is judged by the movement component alone, not by distance to the node.
			if (actor.movement.IsArrived())
			{
				EndAction(true);
			}
		}
	}
}
