/*
 * Entering the animator state tells the animated object's BaseUi it is shown.
 */
using UnityEngine;

public class UiShownListener : StateMachineBehaviour {

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<BaseUi>().OnShown();
    }
}
