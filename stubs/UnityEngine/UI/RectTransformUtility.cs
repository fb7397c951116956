// Stand-in for the Unity engine (UnityEngine.RectTransformUtility): plain, headless; see README.
// Screen-space canvas maths: the screen point, placed at the rect's depth, in the rect's local space.
// The camera is not used (a headless canvas is laid out in screen pixels).
namespace UnityEngine
{
    public sealed class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            return true;
        }
    }
}
