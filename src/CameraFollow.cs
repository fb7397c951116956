using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public Transform secondTransformToFollow;

	public float secondaryFollowDistance;

	public float speed;

	public Vector3 shift;

	private void LateUpdate()
	{
		Transform transform = EpisodeController.instance.characters.playerCharacter.transform;
		if (secondTransformToFollow == null || Vector3.Distance(secondTransformToFollow.position, transform.position) > secondaryFollowDistance)
		{
			// Lerp by speed*deltaTime gives frame-rate-dependent exponential smoothing. It
			// overshoots when speed*deltaTime is greater than 1.
			base.transform.position = Vector3.Lerp(base.transform.position, transform.position + shift, speed * Time.deltaTime);
		}
		else
		{
			// When the second target is within range, the camera frames the midpoint of both
			// targets.
			base.transform.position = Vector3.Lerp(base.transform.position, (transform.position + secondTransformToFollow.position) / 2f + shift, speed * Time.deltaTime);
		}
	}
}
