// Stand-in for the Unity engine (UnityEngine.AnimatorStateInfo): plain, headless; see README.
// Passed to StateMachineBehaviour.OnStateEnter; the game reads nothing from it.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }
}
