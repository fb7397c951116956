// Stand-in for the Unity engine (UnityEngine.Collision): plain, headless; see README.
// Nothing is simulated, so the loop never sends OnCollisionEnter; the type is the message's argument.
namespace UnityEngine
{
    public class Collision
    {
        internal Collider m_Collider;
        internal Vector3 m_RelativeVelocity;

        public Collider collider => m_Collider;
        public Vector3 relativeVelocity => m_RelativeVelocity;
    }
}
