// Stand-in for the Unity engine (UnityEngine.GUI): plain, headless; see README. Immediate-mode GUI: no-ops.
namespace UnityEngine
{
    public class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
