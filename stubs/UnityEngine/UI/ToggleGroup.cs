// Stand-in for Unity UI (UnityEngine.UI.ToggleGroup): plain, headless; see README. No layout is done.
namespace UnityEngine.UI
{
    public class ToggleGroup : MonoBehaviour
    {
    }
}
