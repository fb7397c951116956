/*
 * Sends methodName as a message to go on each use, and does nothing while go is unset.
 */
using UnityEngine;

public class CallMethodInteractableReaction : InteractableReaction
{
    public GameObject go;
    public string methodName;

    public override void React()
    {
        if (go != null)
        {
            go.SendMessage(methodName);
        }
    }
}
