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
		// The base yaw is captured once, and velocity tilt is applied around it, so the tilt never
		// accumulates.
		originalAngle = base.transform.rotation.eulerAngles.y;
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
		// Sideways velocity becomes a yaw offset. At x velocity 5 with amount 2, the offset is 2
		// degrees, capped at plus or minus angularIntertionMax.
		float num = Mathf.Clamp(velocity.x / 5f * angularIntertionAmount, 0f - angularIntertionMax, angularIntertionMax);
		Quaternion quaternion = Quaternion.Euler(base.transform.rotation.eulerAngles.x, originalAngle + num, base.transform.rotation.eulerAngles.z);
		if (secondTransformToFollow == null || Vector3.Distance(secondTransformToFollow.position, characterTransform.position) > secondaryFollowDistance)
		{
			base.transform.position = Vector3.MoveTowards(base.transform.position, characterTransform.position + shift, speed * Time.deltaTime);
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, quaternion, speed * Time.deltaTime);
		}
		else
		{
			base.transform.position = Vector3.MoveTowards(base.transform.position, (characterTransform.position + secondTransformToFollow.position) / 2f + shift, speed * Time.deltaTime);
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, quaternion, 0.1f);
		}
	}

	private void UpdatePositionInstant()
	{
		base.transform.position = characterTransform.position + shift;
	}
}
