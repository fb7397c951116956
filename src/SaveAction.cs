/*
 * Saves the episode state. isFinished is left at its initial true.
 */
using UnityEngine;
using ParadoxNotion;

public class SaveAction : ActionBase {

	public override void Execute()
	{
		EpisodeController.instance.save.SaveState();
	}
}
