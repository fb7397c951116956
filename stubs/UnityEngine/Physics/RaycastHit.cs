// Stand-in for the Unity engine (UnityEngine.RaycastHit): plain, headless; see README.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal float m_Distance;

        public Collider collider => m_Collider;
        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        /// <summary>
        /// Gives the collider's transform only; Unity prefers the hit rigidbody's transform.
        /// </summary>
        public Transform transform => m_Collider != null ? m_Collider.transform : null;
    }
}
