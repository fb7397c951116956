// Stand-in for the Unity engine (UnityEngine.Mesh): plain, headless; see README. No geometry.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
    }
}
