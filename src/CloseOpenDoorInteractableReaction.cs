/*
 * Toggles its door between CLOSED and OPENED on each use; a LOCKED door matches neither branch and
 * stays as it is.
 */
using UnityEngine;

public class CloseOpenDoorInteractableReaction : InteractableReaction
{
    public Door door;

    public override void React()
    {
        if (this.door.currentState == Door.DoorState.CLOSED)
        {
            this.door.ChangeState(Door.DoorState.OPENED);
        }
        else if (this.door.currentState == Door.DoorState.OPENED)
        {
            this.door.ChangeState(Door.DoorState.CLOSED);
        }
    }
}
