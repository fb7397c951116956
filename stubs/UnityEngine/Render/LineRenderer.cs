// Stand-in for the Unity engine (UnityEngine.LineRenderer): plain, headless; see README. Stores its points.
namespace UnityEngine
{
    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= m_Positions.Length) System.Array.Resize(ref m_Positions, index + 1);
            m_Positions[index] = position;
        }
    }
}
