// Stand-in for Unity UI (UnityEngine.UI.ContentSizeFitter): plain, headless; see README. No layout is done.
namespace UnityEngine.UI
{
    public class ContentSizeFitter : MonoBehaviour
    {
    }
}
