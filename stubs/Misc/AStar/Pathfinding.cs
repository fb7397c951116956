// Stand-in for the A* Pathfinding Project (namespace Pathfinding): imported by the game, nothing
// in it is used; this type only makes the namespace exist.

namespace Pathfinding
{
    public static class PathfindingNamespace
    {
    }
}
