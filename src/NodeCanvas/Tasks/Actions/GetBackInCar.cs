/*
 * Runs the actor back to a random entrance of the transport it came from. Within 2 units of the
 * entrance it hands any carried actor or player over for arrest, boards the transport if leave is
 * set, and succeeds. Until then, OnUpdate reissues the run order every frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Emergencies")]
	[Name("Get Back To Transport")]
	public class GetBackInCar : ActionTask
	{
		public bool leave;
		private Actor actor;
		private Transform target;
		protected override void OnExecute()
		{
			actor = agent.gameObject.GetComponent<Actor>();

			if (actor == null || actor.sourceTransport == null)
			{
				EndAction(false);
				return;
			}

			List<Transform> entrances = actor.sourceTransport.charactersEntrances;
			// Integer Random.Range excludes the upper bound, so any index from 0 to Count - 1 can
			// be picked.
			target = entrances[Random.Range(0, entrances.Count)];
		}

		protected override void OnUpdate()
		{
			if(target == null)
			{
				return;
			}

			if (Vector3.Distance(agent.transform.position, target.position) < 2)
			{
				if (actor.carrier.CurrentLiftable != null)
				{
					var carriedActor = actor.carrier.CurrentLiftable.GetComponent<Actor>();
					var player = actor.carrier.CurrentLiftable.GetComponent<PlayerCharacter>();

					if (carriedActor != null)
					{
						EpisodeController.instance.characters.ProcessCharacterArrest(carriedActor);
						actor.carrier.NonAnimatedDrop();
					}
					else if (player != null)
					{
						EpisodeController.instance.characters.ProcessCharacterArrest(player);
						actor.carrier.NonAnimatedDrop();
					}
					else
					{
						// Don't want to get in without player!
						return;
					}
				}

				// Without leave the actor only reaches the entrance, and the task succeeds there.
				if (leave)
				{
					actor.sourceTransport.EnterTransport(actor);
				}

				EndAction(true);
			}
			else
			{
				actor.movement.MoveTo(target, ActorMovement.ActorMovementSpeed.RUN);
			}
		}
	}
}
