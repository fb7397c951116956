using UnityEngine;

public class ManualObjective : ObjectiveBase
{
    private bool completed = false;

    public override void Process()
    {
        isFinished = completed;
    }

    /// <summary>
    /// Completion is picked up on the next update while the objective is active.
    /// </summary>
    public void Finish()
    {
        completed = true;
    }
}
