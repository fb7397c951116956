/*
 * Adds shake of the given amount to the current camera and finishes immediately.
 */
using UnityEngine;

[System.Serializable]
public class CameraShakeAction : ActionBase {

	[SerializeField]
	public float amount;

	public override void Execute()
	{
		EpisodeController.instance.cameras.currentCamera.AddShake(amount);
		isFinished = true;
	}
}
