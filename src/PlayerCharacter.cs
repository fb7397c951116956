using MeltaRa.AllTheTags.Internal;
using UnityEngine;

/// <summary>
/// The character the player controls. Like Actor, it sets up its character parts in Init and drives
/// them per frame; its own parts read the input (PlayerCharacterInput), move it
/// (PlayerCharacterMovement, PlayerCharacterMovementDriver) and act (PlayerCharacterActions).
/// Actors arrest it by carrying it, so it is liftable.
/// </summary>
[RequireComponent(typeof(PlayerCharacterMovement))]
[RequireComponent(typeof(PlayerCharacterMovementDriver))]
[RequireComponent(typeof(PlayerCharacterSensor))]
[RequireComponent(typeof(PlayerCharacterInput))]
[RequireComponent(typeof(PlayerCharacterActions))]
[RequireComponent(typeof(Liftable))]
public class PlayerCharacter : CharacterBase
{
	[HideInInspector]
	public PlayerCharacterMovement movement;

	[HideInInspector]
	public PlayerCharacterMovementDriver movementDriver;

	[HideInInspector]
	public PlayerCharacterSensor sensor;

	[HideInInspector]
	public PlayerCharacterInput input;

	[HideInInspector]
	public PlayerCharacterActions actions;

	private bool initialized;

	public override void Init()
	{
		base.Init();
		gameObject.AddTag("PLAYER");
		movement = GetComponent<PlayerCharacterMovement>();
		movementDriver = GetComponent<PlayerCharacterMovementDriver>();
		sensor = GetComponent<PlayerCharacterSensor>();
		input = GetComponent<PlayerCharacterInput>();
		actions = GetComponent<PlayerCharacterActions>();
		dialogs.Init();
		carrier.Init();
		animations.Init();
		health.Init();
		inventory.Init();
		hud.Init();
		effects.Init();
		input.Init();
		movementDriver.Init();
		movement.Init();
		sensor.Init();
		actions.Init();
	}

	/// <summary>
	/// Skills are set up here and not in Init: ShadowDanceSkill reads the current camera, which the
	/// cameras part sets up after the characters.
	/// </summary>
	public override void Launch()
	{
		dialogs.Launch();
		carrier.Launch();
		animations.Launch();
		health.Launch();
		inventory.Launch();
		hud.Launch();
		effects.Launch();
		actions.Launch();
		initialized = true;
	}

	public void Update()
	{
		if (initialized)
		{
			movement.UpdateState();
			movementDriver.UpdateState();
			carrier.UpdateState();
			actions.UpdateState();
		}
	}

	public void LateUpdate()
	{
		if (initialized)
		{
			hud.UpdateState();
			animations.UpdateState(movementDriver.GetVelocity().magnitude, false, transform.forward, health.IsDead(), health.IsUnconcious());
		}
	}
}
