// Stand-in for the Unity engine (UnityEngine.GUI): plain, headless; see README. Immediate-mode GUI:
// draws nothing, keeps the last label it was given.
namespace UnityEngine
{
    public class GUI
    {
        public static Rect lastLabelPosition;
        public static string lastLabelText;
        public static GUIStyle lastLabelStyle;

        public static void Label(Rect position, string text, GUIStyle style)
        {
            lastLabelPosition = position;
            lastLabelText = text;
            lastLabelStyle = style;
        }
    }
}
