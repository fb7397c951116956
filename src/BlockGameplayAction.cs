/*
 * Blocks gameplay under the "Actions" key, which UnblockGameplayAction releases.
 */
using UnityEngine;

public class BlockGameplayAction : ActionBase {

	public override void Execute()
	{
		EpisodeController.instance.BlockGameplay("Actions");
		isFinished = true;
	}
}
