// Stand-in for the Unity engine (UnityEngine.Rigidbody): plain, headless; see README.
// No dynamics: the values are stored and read back.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] bool m_IsKinematic;

        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public Vector3 velocity { get; set; }
    }
}
