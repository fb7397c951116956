/*
 * Builds a character from its component parts and starts it in two phases: Init sets each
 * component up and subscribes to the health events, and Launch starts the components, applies the
 * activated flag and then sets initialized. Update and LateUpdate do nothing until that flag is
 * set. Each health event goes to a handler that tears down AI, physics, carrying, HUD and effects
 * to a different degree, from a loss of consciousness that can be undone to full removal from the
 * game.
 */
using NodeCanvas.Framework;
using UnityEngine;

public class Actor : ActorBase
{
	public ActorFraction fraction;

	public const string TAG = "Actor";

	public bool activated;

	public TransportBase sourceTransport;

	public bool setupSkin;

	public string archetypeName;

	/// <summary>
	/// Set at the end of Launch, so components are not driven each frame before they have started.
	/// </summary>
	private bool initialized;

	public override void Init()
	{
		base.Init();
		gameObject.tag = "Actor";
		dialogs.Init();
		carrier.Init();
		animations.Init();
		health.Init();
		inventory.Init();
		movement.Init();
		ai.Init();
		attack.Init();
		sensor.Init();
		hud.Init();
		effects.Init();
		if (setupSkin)
		{
			animations.SetupSkin(archetypeName);
		}
		// Delegates run in subscription order, so on death OnDeath runs first and
		// OnLoseConsiousness then repeats the drop, AI stop and physics steps.
		health.onDeath += OnDeath;
		health.onDeath += OnLoseConsiousness;
		health.onLoseConiousness += OnLoseConsiousness;
		health.onRegainConiousness += OnRegainConsiousness;
		health.onAnihilate += OnAnihilate;
	}

	public override void Launch()
	{
		dialogs.Launch();
		carrier.Launch();
		animations.Launch();
		health.Launch();
		inventory.Launch();
		movement.Launch();
		ai.Launch();
		attack.Launch();
		sensor.Launch();
		hud.Launch();
		effects.Launch();
		if (ai.knowsPlayer)
		{
			hud.ShowAwareEmotion();
		}
		// The stored flag decides whether the actor starts visible with physics and AI running, or
		// hidden and inert.
		if (activated)
		{
			Activate();
		}
		else
		{
			Deactivate();
		}
		initialized = true;
	}

	public void Stop()
	{
		ai.StopAi();
	}

	public void Update()
	{
		if (initialized)
		{
			movement.UpdateState();
			carrier.UpdateState();
		}
	}

	public void LateUpdate()
	{
		if (initialized)
		{
			hud.UpdateState();
			// This runs in LateUpdate so the HUD and animations read the speed and run state that
			// movement computed in this frame's Update.
			animations.UpdateState(movement.currentSpeed, movement.run, transform.forward, health.IsDead(), health.IsUnconcious());
		}
	}

	private void OnDeath(CharacterHealth owner)
	{
		ai.UnlockCurrentLocationNode();
		ClearLockedCharacters();
		EpisodeController.instance.sounds.PlaySoundById("NpcDeath");
		ai.StopAi();
		movement.DeactivatePhysics();
		carrier.Drop();
		animations.ShowDeath();
		// Whoever carries this actor is forced to drop it before the body itself is marked
		// liftable, so the body can then be picked up.
		GetComponent<Liftable>().ForceCarrierToDrop();
		GetComponent<Liftable>().liftable = true;
		effects.RemoveAllEffects();
		hud.ResetAll();
		hud.DisableSightLine();
		animations.SetHighlightType(CharacterAnimations.HighlightType.NONE);
		// The decal sits 0.1 units above the actor's position and lies flat because of the 90
		// degree X rotation. The int overload of Random.Range excludes 4, so the third argument is
		// 0 to 3.
		EpisodeController.instance.decals.bloodDecalsRenderer.DrawDecal(transform.position + Vector3.up * 0.1f, 3f, Random.Range(0, 4), Color.red, Quaternion.Euler(90f, 0f, 0f));
	}

	/// <summary>
	/// Annihilation skips the death animation and physics steps, destroys the HUD and hands the
	/// actor to EpisodeController's characters for removal.
	/// </summary>
	private void OnAnihilate(CharacterHealth owner)
	{
		GetComponent<Liftable>().ForceCarrierToDrop();
		ai.UnlockCurrentLocationNode();
		EpisodeController.instance.sounds.PlaySoundById("BodyAnnihilate");
		ClearLockedCharacters();
		effects.RemoveAllEffects();
		hud.ResetAll();
		hud.DisableSightLine();
		hud.DestroyUi();
		EpisodeController.instance.characters.RemoveFromGame(this);
	}

	private void OnLoseConsiousness(CharacterHealth owner)
	{
		if (carrier.CurrentLiftable != null)
		{
			carrier.Drop();
		}
		carrier.ForceDrop();
		ai.UnlockCurrentLocationNode();
		ai.StopAi();
		movement.DeactivatePhysics();
		hud.ResetEmotion();
		animations.ShowDeath();
	}

	private void OnRegainConsiousness(CharacterHealth owner)
	{
		ai.StartAi();
		movement.ActivatePhysics();
	}

	/// <summary>
	/// Removes the LOCKED tag from the character held in the AI blackboard's currentBody variable.
	/// It does nothing when there is no AI, no such variable or no value in it.
	/// </summary>
	private void ClearLockedCharacters()
	{
		if (ai != null)
		{
			Variable<CharacterBase> currentBody = ai.owner.blackboard.GetVariable<CharacterBase>("currentBody");
			if (currentBody != null && currentBody.value != null)
			{
				MeltaRa.AllTheTags.Internal.AllTheTags.RemoveTag(currentBody.value.gameObject, "LOCKED");
			}
		}
	}

	private void ClearReportedTagOnBody()
	{
		CharacterBase deadBody = ai.owner.blackboard.GetValue<CharacterBase>("deadBody");
		Debug.Log(gameObject.name + " tried clearing reported in ");
		if (deadBody == null)
		{
			return;
		}
		Debug.Log(deadBody.name);
		if (MeltaRa.AllTheTags.Internal.AllTheTags.HasTag(deadBody.gameObject, "REPORTED"))
		{
			Debug.Log(deadBody.name + " had that tag. Removing...");
		}
		MeltaRa.AllTheTags.Internal.AllTheTags.RemoveTag(deadBody.gameObject, "REPORTED");
	}

	public void OnRemoveFromGame()
	{
		ai.UnlockCurrentLocationNode();
		hud.ResetAll();
		hud.DisableSightLine();
		hud.DestroyUi();
	}

	public void Activate()
	{
		activated = true;
		animations.ShowVisualPart();
		movement.ActivatePhysics();
		ai.Launch();
	}

	public void Deactivate()
	{
		activated = false;
		ai.StopAi();
		animations.HideVisualPart();
		movement.DeactivatePhysics();
	}
}
