/*
 * Camera motor that chases the player at a capped speed, centres on the midpoint with a second
 * transform when one is near, and yaws slightly with the player's sideways velocity. Init snaps
 * the camera to the player and stores the starting yaw, and Update does nothing until Init has
 * run.
 */
using UnityEngine;

public class PlayerChaseCameraMotor : CameraMotor
{
	public Transform secondTransformToFollow;

	public float secondaryFollowDistance;

	public float speed;

	public Vector3 shift;

	public float angularIntertionAmount = 2f;

	public float angularIntertionMax = 3f;

	private Transform characterTransform;

	private PlayerCharacter playerCharacter;

	private bool initialized;

	private float originalAngle;

	public override void Init()
	{
		PlayerCharacter playerCharacter = EpisodeController.instance.characters.playerCharacter;
		characterTransform = playerCharacter.transform;
		this.playerCharacter = playerCharacter;
		originalAngle = transform.rotation.eulerAngles.y;
		UpdatePositionInstant();
		initialized = true;
	}

	private void Update()
	{
		if (initialized)
		{
			UpdatePosition();
		}
	}

	private void UpdatePosition()
	{
		Vector3 velocity = playerCharacter.movementDriver.GetVelocity();
		// The yaw offset grows with velocity x and is clamped: with amount 2, x = 5 gives 2
		// degrees and x = 10 gives 4, which is clamped to 3.
		float yawOffset = Mathf.Clamp(velocity.x / 5f * angularIntertionAmount, -angularIntertionMax, angularIntertionMax);
		Quaternion targetRotation = Quaternion.Euler(transform.rotation.eulerAngles.x, originalAngle + yawOffset, transform.rotation.eulerAngles.z);
		if (secondTransformToFollow == null || Vector3.Distance(secondTransformToFollow.position, characterTransform.position) > secondaryFollowDistance)
		{
			// MoveTowards steps at most speed times deltaTime units and never overshoots the
			// target.
			transform.position = Vector3.MoveTowards(transform.position, characterTransform.position + shift, speed * Time.deltaTime);
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, speed * Time.deltaTime);
		}
		else
		{
			transform.position = Vector3.MoveTowards(transform.position, (characterTransform.position + secondTransformToFollow.position) / 2f + shift, speed * Time.deltaTime);
			// In this branch the rotation eases by a fixed 10 percent per frame instead of by
			// speed.
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 0.1f);
		}
	}

	private void UpdatePositionInstant()
	{
		transform.position = characterTransform.position + shift;
	}
}
