/*
 * Makes a character body carryable: it offers a lift or drop interaction and, when one is chosen,
 * hands itself to the activator's CharacterCarrier. Nothing is offered until liftable is set true;
 * an unlifted body tagged REPORTED offers no lift, and a lifted one offers only a drop. The
 * animation methods only forward to CharacterAnimations.
 */
using System.Collections.Generic;
using UnityEngine;

public class Liftable : MonoBehaviour, InteractionSource
{
    #region PUBLIC_FIELDS
    public bool liftable { get; set; }
    public bool lifted { get; set; }
    public string liftContextHelp;
    public string dropContextHelp;
    public CharacterCarrier ownerCarrier;
    public CharacterHealth characterHealth;
    #endregion

    #region PRIVATE_FIELDS
    private InteractableObject io;
    private CharacterAnimations characterAnimator;
    #endregion

    #region SETUP
    public void Awake()
    {
        characterHealth   = GetComponent<CharacterHealth>();
        io                = GetComponent<InteractableObject>();
        characterAnimator = GetComponent<CharacterAnimations>();
        lifted            = false;
    }
    #endregion

    #region ANIMATIONS
    public void ShowLifted()
    {
        characterAnimator.BecameLifted();
    }

    public void ShowLayDown()
    {
        characterAnimator.BecameUnLifted();
    }
    #endregion

    #region ACTIONS
    public List<Interaction> GetInteractions(CharacterBase user)
    {
        var interactions = new List<Interaction>();

        if (!liftable)
        { 
            return interactions;
        }

        if (!lifted)
        {
            if (!MeltaRa.AllTheTags.Internal.AllTheTags.HasTag(this.gameObject, "REPORTED"))
            {
                interactions.Add(new GenericInteraction(liftContextHelp, InteractionType.PICK_UP, io, Lift));
            }
        }
        else
        {
            // Both options use InteractionType.PICK_UP; the drop passes null where the lift passes
            // this object's InteractableObject.
            interactions.Add(new GenericInteraction(dropContextHelp, InteractionType.PICK_UP, null, Drop));
        }

        return interactions;
    }

    void Lift(GameObject activator)
    {
        CharacterCarrier carrier = activator.GetComponent<CharacterCarrier>();

        // An activator without a CharacterCarrier is ignored, and no sound plays.
        if (carrier)
        {
            EpisodeController.instance.sounds.PlaySoundById("BodyLift");
            carrier.Lift(this);
        }
    }

    void Drop(GameObject activator)
    {
        CharacterCarrier carrier = activator.GetComponent<CharacterCarrier>();

        if (carrier)
        {
            EpisodeController.instance.sounds.PlaySoundById("BodyDrop");
            carrier.Drop();
        }
    }

    public void ForceCarrierToDrop()
    {
        // Does nothing unless ownerCarrier has been assigned.
        if (ownerCarrier != null)
        {
            ownerCarrier.Drop();
        }
    }
    #endregion
}
