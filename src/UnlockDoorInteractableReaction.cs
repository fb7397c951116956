/*
 * Reaction that moves the linked door from locked to closed. Doors in any other state are left
 * unchanged.
 */
using UnityEngine;

public class UnlockDoorInteractableReaction : InteractableReaction {

    public Door door;

    public override void React() {
        if(door.currentState == Door.DoorState.LOCKED) { 
            door.ChangeState(Door.DoorState.CLOSED);
        }
    }
}
