/*
 * Makes the actor watch the suspect its sensor sees around a given body, filling a noticing meter
 * over noticeDelay seconds of unbroken sight. While the suspect stays visible the actor pauses and
 * faces them. Once the meter is full, the suspect is written to intoVar and the task succeeds.
 * Losing sight resets the count, resumes movement and fails the task.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using MeltaRa.AllTheTags.Internal;

namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2/Selector")]
	[Name("Get Suspect")]
	public class GetSuspect : ActionTask
	{
		public float noticeDelay = 1.0f;
		public BBParameter<CharacterBase> body;
		public string intoVar;
		public EpisodeControllerSounds.SoundEffectEntry sound;

		private Actor actor;
		private CharacterBase suspect;

		private float noticeIncrement;

		/// <summary>
		/// Fraction of the delay spent watching, clamped to 0..1; with noticeDelay 1 and 0.5 s
		/// watched it is 0.5.
		/// </summary>
		private float noticeProgress
		{
			get
			{
				return Mathf.Clamp01(noticeIncrement / noticeDelay);
			}
		}

		protected override void OnExecute()
		{
			// A null name falls back to "suspectedCharacter", the same variable GetReportedSuspect
			// writes.
			if (null == intoVar)
				intoVar = "suspectedCharacter";

			actor = agent.gameObject.GetComponent<Actor>();

			if (null == actor || null == body.value)
			{
				EndAction(false);
				return;
			}

			// The output and the count are cleared first, so a failed or broken-off notice leaves no
			// suspect from a previous run, and each run waits the whole noticeDelay.
			blackboard.SetValue(intoVar, null);
			noticeIncrement = 0.0f;

			suspect = actor.sensor.GetVisibleSuspectsAroundBody(agent.transform, body.value.transform);

			if (null == suspect)
			{
				EndAction(false);
				return;
			}

			if (suspect.gameObject.HasTag("PLAYER"))
			{
				// The sound plays only when the suspect is the player.
				EpisodeController.instance.sounds.PlayOneShot(sound, suspect.transform.position);
			}

			actor.hud.NoticingProgressOnStart(suspect.hud);
		}

		protected override void OnUpdate()
		{
			if (actor.sensor.CanSeeCharacter(suspect))
			{
				noticeIncrement += Time.deltaTime;

				actor.movement.Pause();
				actor.movement.LookAt(suspect.transform.position);
				actor.hud.NoticingProgressOnUpdate(noticeProgress);

				if (noticeProgress >= 1.0f)
				{
					SaveSuspect();
				}
			}
			else
			{
				actor.movement.Resume();
				noticeIncrement = 0.0f;

				actor.hud.NoticingProgressOnEnd(false);

				EndAction(false);
			}
		}

		protected override void OnStop()
		{
			// Also runs when the tree breaks off the watch: movement resumes and the meter goes.
			if (null != actor && null != suspect)
			{
				actor.movement.Resume();
				actor.hud.NoticingProgressOnEnd(false);
			}
		}

		private void SaveSuspect()
		{
			// Records whether the confirmed suspect is the player before the result is stored.
			actor.ai.knowsPlayer = suspect.gameObject.HasTag("PLAYER");
			blackboard.SetValue(intoVar, suspect);
			actor.movement.Resume();
			actor.hud.NoticingProgressOnEnd(true);
			EndAction(true);
		}
	}
}
