/*
 * Lets a character put a carried dead body into this object so that the body leaves the game. A
 * PICK_UP interaction with priority 6 is offered only while the user carries something whose
 * character, if it has one, is dead. The callback checks again. For a dead body it fires
 * onBodyContained, drops the body without animation and removes its Actor through the episode's
 * character list. A living one is just dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class BodyContainer : MonoBehaviour, InteractionSource
{
    public string hideBodyContextHelp;

    public delegate void OnBodyContained();
    public OnBodyContained onBodyContained;

    private InteractableObject io;

    public void Awake()
    {
        io = GetComponent<InteractableObject>();
    }

    public List<Interaction> GetInteractions(CharacterBase user)
    {
        if (!user.carrier.IsCarrying())
        {
            return new List<Interaction>();
        }

        // A carried object with no characterHealth passes this check, but PutBodyCallback then
        // returns without doing anything.
        if (user.carrier.CurrentLiftable.characterHealth)
        {
            if (!user.carrier.CurrentLiftable.characterHealth.IsDead())
            {
                return new List<Interaction>();
            }
        }

        List<Interaction> interactions = new List<Interaction>();
        interactions.Add(
            new GenericInteraction(this.hideBodyContextHelp, InteractionType.PICK_UP,
                this.io, PutBodyCallback, 6));

        return interactions;
    }

    private void PutBodyCallback(GameObject activator)
    {
        CharacterCarrier carrier = activator.GetComponent<CharacterCarrier>();

        if (carrier == null)
        {
            return;
        }

        Liftable liftable = carrier.CurrentLiftable;

        if (liftable == null)
        {
            return;
        }

        if (liftable.characterHealth == null)
        {
            return;
        }

        if (liftable.characterHealth.IsDead())
        {
            // Listeners run before the drop and removal, while the body is still carried.
            if (this.onBodyContained != null)
            {
                this.onBodyContained();
            }

            carrier.NonAnimatedDrop();

            EpisodeController.instance.characters.RemoveFromGame(liftable.GetComponent<Actor>());
        }
        else
        {
            carrier.Drop();
        }
    }
}
