using UnityEngine;

/// <summary>
/// Moves the player character at the velocity PlayerCharacterMovement asks for and faces it along
/// the way.
/// </summary>
public class PlayerCharacterMovementDriver : CharacterBase
{
	private Vector3 velocity;

	/// <summary>
	/// World velocity in units per second; zero while standing.
	/// </summary>
	public Vector3 GetVelocity()
	{
		return velocity;
	}

	public void SetVelocity(Vector3 newVelocity)
	{
		velocity = newVelocity;
	}

	/// <summary>
	/// Called per frame by PlayerCharacter.Update, after PlayerCharacterMovement.
	/// </summary>
	public void UpdateState()
	{
		if (velocity.sqrMagnitude == 0f)
		{
			return;
		}
		Vector3 position = transform.position;
		transform.LookAt(position + new Vector3(velocity.x, 0f, velocity.z));
		transform.position = position + velocity * Time.deltaTime;
	}
}
