/*
 * Animator state behaviour whose state entry triggers no action.
 */
using UnityEngine;

public class UiHighlightedListener : StateMachineBehaviour {

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
