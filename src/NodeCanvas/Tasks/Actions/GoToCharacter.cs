/*
 * Chases the target character at the chosen speed, reissuing MoveTo every frame while it is more
 * than 4 units away, then stops and succeeds once within that range. A target that becomes null
 * fails the task.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Go To Character")]
	[Category("PartyHard2/Character")]
	public class GoToCharacter : ActionTask
	{
		public BBParameter<CharacterBase> target;
		public ActorMovement.ActorMovementSpeed speed;
		private Actor actor;

		protected override void OnExecute()
		{
			actor = agent.gameObject.GetComponent<Actor>();

			if(null == actor || null == target.value)
			{
				EndAction(false);
			}
		}

		protected override void OnUpdate()
		{
			if(null == target.value)
			{
				EndAction(false);
				return;
			}

			if (Vector3.Distance(target.value.transform.position, actor.transform.position) > 4)
			{
				actor.movement.MoveTo(target.value.transform, speed);
			}
			else
			{
				actor.movement.Stop();
				EndAction(true);
			}
		}
	}
}
