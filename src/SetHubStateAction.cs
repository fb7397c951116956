/*
 * Writes the hub state id and the checkpoint state id into the current app context and saves it.
 * isFinished is not touched.
 */
using UnityEngine;

public class SetHubStateAction : ActionBase {

	public int newStateId;
	public int checkpointStateId;

	public override void Execute()
	{
		AppController.instance.context.currentContext.hubStateId = newStateId;
		AppController.instance.context.currentContext.hubCheckpointStateId = checkpointStateId;
		AppController.instance.context.currentContext.Save();
	}
}
