/*
 * Entering the animator state tells the animated object's BaseUi it is hidden.
 */
using UnityEngine;

public class UiHiddenListener : StateMachineBehaviour {

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<BaseUi>().OnHidden();
    }
}
