/*
 * Objective that finishes once the assigned actor's health reports death, polled each update; it
 * also places an on-screen direction marker at the actor.
 */
using UnityEngine;

public class ActorDeathObjective : ObjectiveBase
{
    [Header("Objective specific")]
    public Actor actor;

    protected override void BeforeInit()
    {
        // With no actor assigned, no direction marker is created and Process never sets the
        // finished flag.
        if (actor == null)
            return;

        Transform directionTransform = actor.transform;
        
        CreateObjectiveDirection(directionTransform, this);
    }

    public override void Process()
    {
        if (actor != null)
            isFinished = actor.health.IsDead();
    }
}
