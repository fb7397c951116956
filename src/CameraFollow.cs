/*
 * Eases this object toward the player's position plus shift, or toward the midpoint between the
 * player and a second transform while that transform is within secondaryFollowDistance.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public Transform secondTransformToFollow;

	public float secondaryFollowDistance;

	public float speed;

	public Vector3 shift;

	private void LateUpdate()
	{
		Transform playerTransform = EpisodeController.instance.characters.playerCharacter.transform;
		if (secondTransformToFollow == null || Vector3.Distance(secondTransformToFollow.position, playerTransform.position) > secondaryFollowDistance)
		{
			// Lerp by speed times deltaTime closes that fraction of the remaining gap: speed 5 at
			// 0.02 s per frame closes 10 percent each frame.
			transform.position = Vector3.Lerp(transform.position, playerTransform.position + shift, speed * Time.deltaTime);
		}
		else
		{
			transform.position = Vector3.Lerp(transform.position, (playerTransform.position + secondTransformToFollow.position) / 2f + shift, speed * Time.deltaTime);
		}
	}
}
