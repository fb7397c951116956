// Stand-in for the Unity engine (UnityEngine.Renderer): plain, headless; see README.
// Nothing is drawn; values are stored. `material` gives this renderer its own copy of its material on
// first read, as in Unity. `bounds` is a unit box scaled by the transform (there are no meshes).
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_SharedMaterial;
        [SerializeField] ShadowCastingMode m_ShadowCastingMode = ShadowCastingMode.On;
        [SerializeField] bool m_ReceiveShadows = true;

        Material instance;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; } }

        public Material material
        {
            get
            {
                if ((object)instance == null || !ReferenceEquals(instance, m_SharedMaterial)) {
                    instance = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material((Shader)null);
                    m_SharedMaterial = instance;
                }
                return instance;
            }
            set { m_SharedMaterial = value; }
        }

        public ShadowCastingMode shadowCastingMode { get { return m_ShadowCastingMode; } set { m_ShadowCastingMode = value; } }
        public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }
}
