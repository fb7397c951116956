// Stand-in for the Unity engine (UnityEngine.CanvasGroup): plain, headless; see README. Stores its values.
namespace UnityEngine
{
    public sealed class CanvasGroup : Component
    {
        [SerializeField] float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
    }
}
