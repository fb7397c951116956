/*
 * Calls the named method on the target GameObject through SendMessage, and does nothing without a
 * target.
 */
using UnityEngine;

public class SendMessageInteractableReaction : InteractableReaction {
    public GameObject objectToSend;
    public string methodName;

    public override void React() {
        if(objectToSend != null) {
            objectToSend.SendMessage(methodName);
        }
    }
}
