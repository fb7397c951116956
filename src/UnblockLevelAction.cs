/*
 * Marks the level's scene as available in the current app context and saves it. A null level meta
 * only finishes.
 */
using UnityEngine;

public class UnblockLevelAction : ActionBase {

	[DrawInNodeEditor("Level Meta")]
	public LevelMeta levelMeta;

	public override void Execute()
	{
		if (levelMeta != null) 
		{
			AppController.instance.context.currentContext.MarkLevelAvailable(levelMeta.sceneName);
			AppController.instance.context.currentContext.Save();
		}
		isFinished = true;
	}
}
