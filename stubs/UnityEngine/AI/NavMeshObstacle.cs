// Stand-in for the Unity engine (UnityEngine.AI.NavMeshObstacle): plain, headless; see README.
// There is no navmesh: the settings are stored.
namespace UnityEngine.AI
{
    public sealed class NavMeshObstacle : Behaviour
    {
        [SerializeField] bool m_Carve;

        public bool carving { get { return m_Carve; } set { m_Carve = value; } }
    }
}
