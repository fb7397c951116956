/*
 * Plays its assigned dialog each time its reaction is triggered.
 */
using UnityEngine;

public class DialogInteractableReaction : InteractableReaction
{
    //For random dialogs
    public bool randomized = false;

    public Dialog dialog;
    int currentAttempt;

    public void Start()
    {
    }

    public void Play()
    {
    }

    public override void React()
    {
        dialog.Play();
    }
}
