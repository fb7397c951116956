// Stand-in for the Unity engine (UnityEngine.Collider): plain, headless; see README.
// A collider is a box: its world AABB is what raycasts and trigger checks use. Unity never makes a
// plain Collider; here one (e.g. added for RequireComponent(typeof(Collider))) is a unit box.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        /// <summary>World-space AABB of the collider.</summary>
        public Bounds bounds => WorldBounds();

        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);

        internal virtual Bounds WorldBounds() => BoxBounds(Vector3.zero, Vector3.one);

        /// <summary>AABB of the local box (center, size) placed by the transform's position, rotation and lossyScale.</summary>
        internal Bounds BoxBounds(Vector3 center, Vector3 size)
        {
            Transform t = transform;
            Vector3 pos = t.position, scale = t.lossyScale;
            Quaternion rot = t.rotation;
            Vector3 h = size * 0.5f;
            Vector3 min = Vector3.zero, max = Vector3.zero;
            for (int i = 0; i < 8; i++) {
                Vector3 corner = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                Vector3 w = pos + rot * Vector3.Scale(scale, center + corner);
                min = i == 0 ? w : Vector3.Min(min, w);
                max = i == 0 ? w : Vector3.Max(max, w);
            }
            Bounds b = new Bounds();
            b.SetMinMax(min, max);
            return b;
        }
    }
}
