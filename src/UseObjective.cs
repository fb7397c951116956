/*
 * Objective that finishes when its assigned interactable is used. It also places a direction
 * marker at the interactable's transform.
 */
using UnityEngine;

public class UseObjective : ObjectiveBase
{
    [Header("Objective specific")]
    public InteractableObject interactable;

    protected override void BeforeInit()
    {
        // With no interactable assigned, the objective has no marker and never finishes.
        if (interactable != null)
        {
            CreateObjectiveDirection(interactable.transform, this);
            interactable.onUsed += OnUsed;
        }
    }

    /// <summary>
    /// Finishes once the interactable has been used.
    /// </summary>
    private void OnUsed()
    {
        isFinished = true;
    }
}
