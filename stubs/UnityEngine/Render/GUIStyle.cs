// Stand-in for the Unity engine (UnityEngine.GUIStyle): plain, headless; see README. Stores its values.
namespace UnityEngine
{
    public sealed class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }
}
