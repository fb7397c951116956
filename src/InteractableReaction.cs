/*
 * Base for components that respond to an interaction through a single React call.
 */
using UnityEngine;

public abstract class InteractableReaction : MonoBehaviour {

    public abstract void React();
}
