/*
 * Ends the episode through EpisodeController and finishes at once.
 */
using UnityEngine;

[System.Serializable]
public class FinishEpisodeAction : ActionBase {

	public override void Execute()
	{
		EpisodeController.instance.FinishGame();
		isFinished = true;
	}
}
