using UnityEngine;

/// <summary>
/// One thing a character can do with an interactable right now: the prompt, the button it goes on,
/// the object to outline and what happens when it is activated.
/// </summary>
public interface Interaction
{
    string GetContextHelp();

    InteractableObject GetOutlinedTarget();

    InteractionType GetInteractionType();

    void ActivateInteraction(GameObject activator);

    /// <summary>
    /// Among interactions of one type the highest priority wins; 0 is the usual.
    /// </summary>
    int GetPriority();
}
