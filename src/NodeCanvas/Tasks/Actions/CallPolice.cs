using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	/// <summary>
	/// The actor phones the police about the suspect: the phone sign and a red sight line toward the
	/// suspect show for 3 seconds, and a police event starts unless one is already running.
	/// </summary>
	[Category("Alerts")]
	[Name("Call Police")]
	public class CallPolice : ActionTask
	{
		public BBParameter<CharacterBase> suspect;

		protected override void OnExecute()
		{
			CharacterHud hud = agent.gameObject.GetComponent<CharacterHud>();

			if (null == hud || null == suspect.value)
			{
				EndAction(false);
				return;
			}

			hud.ShowPhone(suspect.value.gameObject, true, true);
			EpisodeController.instance.events.CallPolice(suspect.value);

			EndAction(true);
		}
	}
}
