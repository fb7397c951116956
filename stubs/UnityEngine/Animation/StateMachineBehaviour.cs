// Stand-in for the Unity engine (UnityEngine.StateMachineBehaviour): plain, headless; see README.
namespace UnityEngine
{
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
