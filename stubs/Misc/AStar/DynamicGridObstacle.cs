// Stand-in for the A* Pathfinding Project (DynamicGridObstacle): a component with no effect
// headless. Plain, headless; see README.
using UnityEngine;

public class DynamicGridObstacle : MonoBehaviour
{
}
