// Stand-in for the Unity engine (UnityEngine.Texture): plain, headless; see README. No pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] FilterMode m_FilterMode = FilterMode.Bilinear;
        [SerializeField] int m_AnisoLevel = 1;

        public virtual int width { get; set; }
        public virtual int height { get; set; }

        public FilterMode filterMode { get { return m_FilterMode; } set { m_FilterMode = value; } }
        public int anisoLevel { get { return m_AnisoLevel; } set { m_AnisoLevel = value; } }
    }
}
