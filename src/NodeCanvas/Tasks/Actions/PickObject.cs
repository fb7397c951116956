/*
 * Either drops whatever the actor carries and succeeds, or runs to the character in characterPick
 * and lifts it once within 2 units. After a lift, a coroutine ends the task with success one
 * second later. OnStop unlocks the "targetLocationNode" node.
 */
using System.Collections;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Lift Or Drop Character")]
	[Category("PartyHard2/Character")]
	public class PickObject : ActionTask
	{
		public BBParameter<CharacterBase> characterPick;
		public bool drop;

		private Liftable liftable;
		private Actor actor;

		private bool lifting;

		protected override void OnExecute()
		{
			actor = agent.GetComponent<Actor>();

			if (null == actor)
			{
				EndAction(false);
				return;
			}

			if (drop)
			{
				actor.carrier.Drop();
				EndAction(true);
				return;
			}

			if (null == characterPick.value)
			{
				EndAction(false);
				return;
			}

			if(null != characterPick.value)
			{
				liftable = characterPick.value.gameObject.GetComponent<Liftable>();
			}

			if (null == liftable)
			{
				EndAction(false);
			}
		}

		protected override void OnStop()
		{
			var node = blackboard.GetValue<LocationNode>("targetLocationNode");

			if (null != node)
				node.Unlock();
		}

		protected override void OnUpdate()
		{
			if (Vector3.Distance(agent.transform.position, liftable.transform.position) > 2)
			{
				actor.movement.RunTo(liftable.transform);
			}
			else
			{
				// The lifting flag keeps Lift from being called again in the frames before the
				// delayed end. If the Liftable's liftable flag is off, the task keeps running next
				// to it.
				if (liftable.liftable && !lifting)
				{
					actor.carrier.Lift(liftable);
					lifting = true;
					StartCoroutine(DelayEndAction());
				}
			}
		}

		IEnumerator DelayEndAction()
		{
			yield return new WaitForSeconds(1);
			lifting = false;
			EndAction(true);
		}
	}
}
