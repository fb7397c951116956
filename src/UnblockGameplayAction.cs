/*
 * Releases the gameplay block held under the "Actions" key.
 */
using UnityEngine;

public class UnblockGameplayAction : ActionBase {

	public override void Execute()
	{
		EpisodeController.instance.UnblockGameplay("Actions");
		isFinished = true;
	}
}
