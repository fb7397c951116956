/*
 * Behaviour-tree action that adds the given tag string to the target character's GameObject, and
 * fails when no target is set.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions {

	[Category("PartyHard2/Tags")]
	[Name("Add Tag To Character")]
	public class AddTag: ActionTask {
		public BBParameter<CharacterBase> target;
		public BBParameter<string> tag;

		protected override void OnExecute() {
			if (target.value == null) {
				EndAction(false);
				return;
			}

			MeltaRa.AllTheTags.Internal.AllTheTags.AddTag(target.value.gameObject, tag.value);
			EndAction (true);
		}
	}
}
