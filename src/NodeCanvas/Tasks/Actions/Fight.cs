/*
 * Moves the agent's actor to a free generic location node carrying the task's tag, then waits
 * until every actor registered under that tag has arrived before choosing an opponent. The static
 * fighters list is shared by all running Fight tasks. Each actor joins it in OnExecute and leaves
 * it in OnStop. The first task to see everyone arrived writes another unlocked fighter of its tag
 * to "targetCharacter" and marks that fighter locked, so later tasks pick other fighters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using MeltaRa.AllTheTags.Internal;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Character")]
	[Name("Fight")]
	public class Fight : ActionTask
	{
		public BBParameter<string> tag;
		public BBParameter<ActorMovement.ActorMovementSpeed> speed;
		private Actor actor;

		private bool ready;

		private LocationNode node;
		/// <summary>
		/// Static, so every Fight instance on every agent shares it; it is created on the first
		/// execute.
		/// </summary>
		private static List<Fighter> fighters;

		protected override void OnExecute()
		{
			actor = agent.gameObject.GetComponent<Actor>();
			actor.ai.readyToFight = false;

			if (null == fighters)
				fighters = new List<Fighter>();

			// Before claiming a new node, this releases the node an earlier task left in
			// "targetLocationNode" and halts current movement.
			ClearCurrentLocationNode();

			node = Location.current.nodes.GetAllFreeNodesOfType(LocationNodeType.GENERIC)
				.FirstOrDefault(n => n.gameObject.HasTag(tag.value));

			if (null == node)
			{
				EndAction(false);
				return;
			}

			// The lock keeps other tasks that query free nodes from choosing the same spot.
			node.LockBy(actor);
			AddFighter();

			actor.movement.MoveTo(node.transform, speed.value);
		}

		private void ClearCurrentLocationNode()
		{
			var node = blackboard.GetValue<LocationNode>("targetLocationNode");
			if (null != node)
				node.Unlock();

			actor.movement.Stop();
		}

		protected override void OnUpdate()
		{
			if (actor.movement.IsArrived())
			{
				actor.ai.readyToFight = true;
			}

			// The task keeps running until every actor under this tag has arrived.
			if (FightersReady())
			{
				SelectTarget();

				EndAction();
			}
		}

		protected override void OnStop()
		{
			if (null != node)
				node.Unlock();

			RemoveFighter();
			actor.ai.readyToFight = false;
		}

		private void AddFighter()
		{
			Fighter fighter = new Fighter();
			fighter.fighter = actor;
			fighter.tag = tag.value;
			fighter.locked = false;

			fighters.Add(fighter);
		}

		private void RemoveFighter()
		{
			for (int i = 0; i < fighters.Count; i++)
			{
				if (fighters[i].fighter == actor)
					fighters.Remove(fighters[i]);
			}
		}

		private bool FightersReady()
		{
			var expected = 0;
			var current = 0;

			for (int i = 0; i < fighters.Count; i++)
			{
				if (!fighters[i].tag.Equals(tag.value))
					continue;

				expected += 1;

				if (fighters[i].fighter.GetComponent<ActorMovement>().IsArrived())
					current += 1;
			}

			return expected == current;
		}

		private void SelectTarget()
		{
			for (int i = 0; i < fighters.Count; i++)
			{
				// Fighters with another tag, already locked fighters and the actor itself are
				// skipped; if none is left, "targetCharacter" keeps whatever it held.
				if (fighters[i].tag != tag.value || true == fighters[i].locked || fighters[i].fighter == actor)
					continue;

				fighters[i].locked = true;
				blackboard.SetValue("targetCharacter", fighters[i].fighter);

				break;
			}
		}

		public class Fighter
		{
			public CharacterBase fighter;
			public string tag;
			public bool locked;
		}
	}
}
