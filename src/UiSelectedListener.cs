/*
 * Entering the state sends OnButtonSelected to the animated object. With RequireReceiver, Unity
 * logs an error if no component handles it.
 */
using UnityEngine;

public class UiSelectedListener : StateMachineBehaviour {

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SendMessage("OnButtonSelected", SendMessageOptions.RequireReceiver);
    }
}
