/*
 * Objective that finishes while the door's current state matches the desired state, checked on
 * each update.
 */
using UnityEngine;
public class DoorStateObjective : ObjectiveBase
{
    [Header("Objective specific")]
    public Door door;
    public Door.DoorState desiredState;

    protected override void BeforeInit()
    {
        if (door != null)
        {
            Transform directionTransform = door.transform;

            // The marker prefers the door's icon hook, so it appears there instead of at the
            // door's pivot.
            if (door.iconHook != null)
                directionTransform = door.iconHook.transform;

            CreateObjectiveDirection(directionTransform, this);
        }
    }

    public override void Process()
    {
        if (door != null)
            isFinished = door.currentState == desiredState;
    }
}
