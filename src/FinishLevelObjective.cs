/*
 * Objective whose finished flag follows whether the given level's scene is recorded as finished in
 * the current context; the flag picks which way it counts.
 */
using UnityEngine;

public class FinishLevelObjective : ObjectiveBase 
{
    [Header("Objective specific")]
    public LevelMeta level;
    public bool levelFinished = false;

    public override void Process()
    {
        // When levelFinished is true the objective needs the level completed. When it is false, it
        // needs the level not completed.
        if(levelFinished)
            isFinished = AppController.instance.context.currentContext.IsLevelFinished(level.sceneName);
        else
            isFinished = !AppController.instance.context.currentContext.IsLevelFinished(level.sceneName);
    }
}
