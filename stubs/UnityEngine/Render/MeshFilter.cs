// Stand-in for the Unity engine (UnityEngine.MeshFilter): plain, headless; see README.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }
}
