// Stand-in for the A* Pathfinding Project (AstarPath): no graphs exist headless, so graph updates
// do nothing. Plain, headless; see README.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    static AstarPath _active;

    /// <summary>
    /// The scene's AstarPath; without one a default object is made on first use.
    /// </summary>
    public static AstarPath active
    {
        get
        {
            if (_active == null)
            {
                _active = new GameObject("AstarPath").AddComponent<AstarPath>();
            }
            return _active;
        }
    }

    void Awake()
    {
        _active = this;
    }

    public void UpdateGraphs(Bounds bounds)
    {
    }
}
