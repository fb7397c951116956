using UnityEngine;

/// <summary>
/// Turns the "Horizontal" and "Vertical" axes into a walk on the world X/Z plane at speed units per
/// second. Animator states (Moveable) and PauseFor can hold the character still.
/// </summary>
public class PlayerCharacterMovement : CharacterBase, Moveable
{
	public float speed = 6f;

	private PlayerCharacter player;

	private bool movementAllowed = true;

	private float pauseTimeLeft;

	public override void Init()
	{
		base.Init();
		player = GetComponent<PlayerCharacter>();
	}

	/// <summary>
	/// Stops the character for the given seconds of game time. Calls during a pause do not extend
	/// it.
	/// </summary>
	public void PauseFor(float seconds)
	{
		if (pauseTimeLeft <= 0f)
		{
			pauseTimeLeft = seconds;
		}
	}

	public void SetMovementAllowed(bool allowed)
	{
		movementAllowed = allowed;
	}

	/// <summary>
	/// Called per frame by PlayerCharacter.Update; hands the wanted velocity to the driver.
	/// </summary>
	public void UpdateState()
	{
		Vector3 velocity = Vector3.zero;
		if (pauseTimeLeft > 0f)
		{
			pauseTimeLeft -= Time.deltaTime;
		}
		else if (movementAllowed)
		{
			velocity = new Vector3(player.input.GetAxis("Horizontal"), 0f, player.input.GetAxis("Vertical"));
			// Diagonals are no faster than straight moves.
			if (velocity.magnitude > 1f)
			{
				velocity = velocity.normalized;
			}
			velocity = velocity * speed;
		}
		player.movementDriver.SetVelocity(velocity);
	}
}
