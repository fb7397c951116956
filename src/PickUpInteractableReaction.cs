/*
 * A reaction with an empty React, so triggering it has no effect.
 */
using UnityEngine;

public class PickUpInteractableReaction : InteractableReaction {

    public override void React() { 
    }
}
