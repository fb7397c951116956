// Stand-in for the Unity engine (UnityEngine.GUIStyleState): plain, headless; see README. Stores its values.
namespace UnityEngine
{
    public sealed class GUIStyleState
    {
        public Color textColor { get; set; }
    }
}
