/*
 * Behaviour-tree action that removes the agent's actor from the game, first arresting any actor or
 * player character it is carrying.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Category ("PartyHard2")]
	[Name ("Exit Scene")]
	public class ExitScene : ActionTask
	{
		private Actor actor;

		protected override void OnExecute ()
		{
			actor = agent.gameObject.GetComponent<Actor>();
			if (actor == null) {
				EndAction(false);
				return;
			}
			
			// A carried Actor is checked before PlayerCharacter, so an object with both components
			// is arrested as an Actor.
			if (actor.carrier.CurrentLiftable != null) {
				Actor lifted = actor.carrier.CurrentLiftable.GetComponent<Actor>();
				PlayerCharacter playerCharacter = actor.carrier.CurrentLiftable.GetComponent<PlayerCharacter>();
				if (lifted != null) {
					EpisodeController.instance.characters.ProcessCharacterArrest(lifted);
				} else if (playerCharacter != null) {
					EpisodeController.instance.characters.ProcessCharacterArrest(playerCharacter);
				} else {
					// Carrying anything else fails before removal, so the carrier stays in the
					// game.
					EndAction(false);
					return;
				}
			}
			
			// Reached both when nothing is carried and after a successful arrest.
			EpisodeController.instance.characters.RemoveFromGame(actor);
			EndAction(true);
		}
	}
}
