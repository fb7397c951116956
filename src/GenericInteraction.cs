/*
 * Wraps a callback as an Interaction whose context help, type, outlined target and priority are
 * set once in the constructor. Activating it runs the callback with the activator, then the
 * target's onUsed delegate when both the target and the delegate exist.
 */
using UnityEngine;

public class GenericInteraction : Interaction
{
    private string contextHelp;

    private InteractableObject outlinedTarget;
    private InteractionType interactionType;
    private InteractionActivationCallback callback;
    public bool showOutline;
    /// <summary>
    /// Returned as given by GetPriority. The sources here pass 0, except BodyContainer with 6 and
    /// SmallExplosiveOnNpcTrap with 7.
    /// </summary>
    public int priority;

    public GenericInteraction(string contextHelp, InteractionType interactionType,
            InteractableObject outlinedTarget, InteractionActivationCallback callback, int priority = 0, bool showOutline = true)
    {
        this.contextHelp = contextHelp;
        this.outlinedTarget = outlinedTarget;
        this.interactionType = interactionType;
        this.callback = callback;
        this.showOutline = showOutline;
        this.priority = priority;
    }

    public virtual string GetContextHelp()
    {
        return this.contextHelp;
    }

    public virtual InteractableObject GetOutlinedTarget()
    {
        return this.outlinedTarget;
    }

    public virtual InteractionType GetInteractionType()
    {
        return this.interactionType;
    }

    public virtual void ActivateInteraction(GameObject activator)
    {
        // The callback runs first, and onUsed fires even when the callback returns early, as
        // ToiletFlush does during its cooldown.
        this.callback(activator);
        if (this.outlinedTarget != null && this.outlinedTarget.onUsed != null)
        {
            this.outlinedTarget.onUsed();
        }
    }

    public int GetPriority()
    {
        return this.priority;
    }

    public delegate void InteractionActivationCallback(GameObject activator);
}
