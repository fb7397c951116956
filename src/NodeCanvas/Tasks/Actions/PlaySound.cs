/*
 * Plays the configured sound effect once at the agent's position and succeeds, failing instead
 * when no sound entry is set.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Sound")]
	[Name("Play Sound")]
	public class PlaySound : ActionTask
	{
		public EpisodeControllerSounds.SoundEffectEntry sound;
		protected override void OnExecute()
		{
			if(null == sound)
			{
				EndAction(false);
				return;
			}

			EpisodeController.instance.sounds.PlayOneShot(sound, agent.transform.position);

			EndAction(true);
		}
	}
}
