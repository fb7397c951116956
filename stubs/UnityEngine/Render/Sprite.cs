// Stand-in for the Unity engine (UnityEngine.Sprite): plain, headless; see README. No pixels (missing art).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}
