// Stand-in for Unity UI (UnityEngine.UI.VerticalLayoutGroup): plain, headless; see README. No layout is done.
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : MonoBehaviour
    {
    }
}
