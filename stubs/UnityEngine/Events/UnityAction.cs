// Stand-in for the Unity engine (UnityEngine.Events.UnityAction<T0>): plain, headless; see README.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
