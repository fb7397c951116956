// Stand-in for the Unity engine (UnityEngine.Font): plain, headless; see README. No glyphs.
namespace UnityEngine
{
    public sealed class Font : Object
    {
        [SerializeField] Material m_Material;

        public Material material { get { return m_Material; } set { m_Material = value; } }
    }
}
