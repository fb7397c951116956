using UnityEngine;

public class ManualObjective : ObjectiveBase
{
    /// <summary>
    /// Completion is picked up on the next update while the objective is active. It is the saved
    /// isFinished flag, so a restore takes it back.
    /// </summary>
    public void Finish()
    {
        isFinished = true;
    }
}
