/*
 * Builds a slash-separated path of names from the root down to this transform.
 */
using UnityEngine;

public static class TransfromExtensions
{
    public static string GetHierarchyAsString(this Transform t)
    {
        string name = t.name;
        Transform tNext = t.parent;
        // The function recurses up the parents, so a leaf under Root/Child yields
        // "Root/Child/Leaf".
        if(tNext != null)
            name = tNext.GetHierarchyAsString() + "/" + name;
        return name;
    }
}
