/*
 * Objective that finishes while the current context's hub state id equals the required value,
 * polled each update.
 */
using UnityEngine;

public class HubStateObjective : ObjectiveBase
{
    [Header("Objective specific")]
    public int requiredState;
    
    protected override void BeforeInit()
    {

    }

    public override void Process()
    {
        isFinished = requiredState == AppController.instance.context.currentContext.hubStateId;
    }
}
