/*
 * A condition that builds up the noticing of a known player. A CHECK_SENSOR event locks onto the
 * player if the actor knows and sees them, its sensor is active, and the player is not tagged
 * SUSPECT. Each later check adds frame time while sight holds, pausing the actor, turning it to
 * the player and updating its HUD. It passes once noticeDelay seconds have built up. Losing sight,
 * passing or disabling resets the lock and the progress and resumes movement.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;
using UnityEngine;
using MeltaRa.AllTheTags.Internal;

[Name("Known Player Spotted")]
[Category("PartyHard2")]
[EventReceiver("OnCustomEvent")]
public class PlayerInSight : ConditionTask<GraphOwner> {

	public float noticeDelay = 2f;
    public EpisodeControllerSounds.SoundEffectEntry sound;

	float noticeIncrement;
	Actor actor;
	PlayerCharacter player;
	bool lockedPlayer;

	private float noticeProgress 
	{
		// Fraction of noticeDelay spent watching, clamped to 0..1. For example, 1 second of a 2
		// second delay gives 0.5.
		get { return Mathf.Clamp01(noticeIncrement / noticeDelay); }
	}

	protected override string OnInit() 
	{
		player = EpisodeController.instance.characters.playerCharacter;
		actor = agent.gameObject.GetComponent<Actor>();
		lockedPlayer = false;
		if (actor == null) 
		{
			return "Actor is missing on " + agent.gameObject.name;
		}
		return null;
	}

	protected override bool OnCheck()
	{
		return ProgressNoticing();
	}

	protected override void OnDisable() 
	{
		base.OnDisable();
		Reset();
		actor.hud.NoticingProgressOnEnd(false);
	}

	private bool ProgressNoticing() 
	{
		if (lockedPlayer == false) { return false; }
		if (actor.sensor.CanSeeCharacter(player) == true && 
			actor.ai.sensorInactive == false) 
		{
            // The sound plays only on the first watched frame, while progress is still zero.
            if (noticeIncrement == 0f)
            {
                EpisodeController.instance.sounds.PlayOneShot(this.sound, player.transform.position);
            }

			if (noticeProgress < 1f) 
			{
				noticeIncrement += Time.deltaTime;
				
				actor.hud.NoticingProgressOnUpdate(noticeProgress);
				actor.movement.Pause();
				actor.movement.LookAt(player.transform.position);

				return false;
			}
			else 
			{
				Reset();
				actor.hud.NoticingProgressOnEnd(true);

				return true;
			}
		}
		else 
		{
			Reset();
			actor.hud.NoticingProgressOnEnd(false);

			return false;
		}
	}

	private void Reset() 
	{
		actor.movement.Resume();
		lockedPlayer = false;
		noticeIncrement = 0f;
	}

	public void OnCustomEvent(EventData e) 
	{
		if (lockedPlayer == true || AllTheTags.HasTag(player.gameObject, "SUSPECT")) { return; }

		if (isActive == false) { return; }
		if (e.name == "CHECK_SENSOR") 
		{
			if (actor.ai.knowsPlayer == false) 
			{
				return;
			}

			if (!actor.sensor.CanSeeCharacter(player) || actor.ai.sensorInactive) 
			{
				return;
			}

			lockedPlayer = true;
			actor.hud.NoticingProgressOnStart(player.hud);
		}
	}
}
