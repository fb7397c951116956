using UnityEngine;

public class UseObjective : ObjectiveBase
{
    [Header("Objective specific")]
    public InteractableObject interactable;

    protected override void BeforeInit()
    {
        if (interactable != null)
            CreateObjectiveDirection(interactable.transform, this);
    }

    /// <summary>
    /// Finishes on the first active update whenever an interactable is assigned.
    /// </summary>
    public override void Process()
    {
        if (interactable != null)
            isFinished = true;
    }
}
