/*
 * Starts the episode with the given id and marks itself unfinished. Nothing here finishes it.
 */
using UnityEngine;

[System.Serializable]
public class LoadEpisodeAction : ActionBase {

	[SerializeField]
	public string episodeId;

	public override void Execute()
	{
		AppController.instance.scenes.StartEpisode(episodeId);
		isFinished = false;
	}
}
