/*
 * Console that offers a USE interaction at all times. Each activation asks the app-wide sound
 * controller to start its next gameplay track, and this class keeps no cooldown or state of its
 * own.
 */
using System.Collections.Generic;
using UnityEngine;

public class DjConsole : MonoBehaviour, InteractionSource
{
    public string contextHelp;

    private InteractableObject io;

    public void Awake()
    {
        io = GetComponent<InteractableObject>();
    }

    public List<Interaction> GetInteractions(CharacterBase user)
    {
        List<Interaction> interactions = new List<Interaction>();
        interactions.Add(
            new GenericInteraction(this.contextHelp, InteractionType.USE, 
                this.io, PlayNextTrack, 0));
        return interactions;
    }

    private void PlayNextTrack(GameObject activator)
    {
        AppController.instance.sounds.StartNextGameplayTrack();
    }
}
