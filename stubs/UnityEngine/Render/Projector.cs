// Stand-in for the Unity engine (UnityEngine.Projector): plain, headless; see README. Stores its values.
namespace UnityEngine
{
    public sealed class Projector : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 10f;

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
    }
}
