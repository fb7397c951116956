/*
 * Sends each actor to a free generic node carrying the task's tag and keeps the task running until
 * all actors registered under that tag have arrived. Like Fight, it keeps a static list shared by
 * every instance: entries are added on execute and removed on stop, and the node lock keeps two
 * actors off one node. Unlike Fight, it chooses no target and does not first release the actor's
 * previous node.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using System.Linq;
using MeltaRa.AllTheTags.Internal;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Character")]
	[Name("Group Go To")]
	public class GroupGoTo : ActionTask
	{
		public BBParameter<string> tag;
		public BBParameter<ActorMovement.ActorMovementSpeed> speed;

		private Actor actor;

		private bool ready;

		private LocationNode node;
		/// <summary>
		/// Shared by all GroupGoTo tasks; each entry pairs an actor with the tag it grouped under.
		/// </summary>
		private static List<GroupCharacter> group;
		public struct GroupCharacter
		{
			public CharacterBase character;
			public string tag;
		}
		protected override void OnExecute()
		{
			actor = agent.gameObject.GetComponent<Actor>();

			if (null == group)
				group = new List<GroupCharacter>();

			node = Location.current.nodes.GetAllFreeNodesOfType(LocationNodeType.GENERIC)
				.FirstOrDefault(n => n.gameObject.HasTag(tag.value));

			if (null == node)
			{
				EndAction(false);
				return;
			}

			node.LockBy(actor);
			AddCharacter();

			actor.movement.MoveTo(node.transform, speed.value);
		}

		protected override void OnUpdate()
		{
			if (IsGroupArrived())
				EndAction();
		}
		protected override void OnStop()
		{
			if (null != node)
				node.Unlock();
			RemoveCharacter();
		}

		private void AddCharacter()
		{
			var _char = new GroupCharacter();
			_char.character = actor;
			_char.tag = tag.value;
			group.Add(_char);
		}

		private void RemoveCharacter()
		{
			for (int i = 0; i < group.Count; i++)
			{
				if (group[i].character == actor)
					group.Remove(group[i]);
			}
		}

		private bool IsGroupArrived()
		{
			var expected = 0;
			var current = 0;

			for (int i = 0; i < group.Count; i++)
			{
				GroupCharacter character = group[i];
				if (!character.tag.Equals(tag.value))
					continue;

				expected += 1;

				if (group[i].character.GetComponent<ActorMovement>().IsArrived())
					current += 1;
			}

			// Arrival is read from each actor's ActorMovement; characters under other tags are not
			// counted.
			return expected == current;
		}
	}
}
