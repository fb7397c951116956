/*
 * Extensions that create named child GameObjects, or reuse an existing child transform for a
 * field.
 */
using UnityEngine;

public static class MonoBehaviourExtensions
{
    public static GameObject CreateChildGameObject(this MonoBehaviour mb, string name)
    {
        GameObject go = new GameObject();
        // Setting parent keeps the world position, and a new GameObject starts at the world
        // origin. As a result, the child's local position is the origin expressed in the parent's
        // space, which is not zero in general.
        go.transform.parent = mb.transform;
        go.name = name;
        return go;
    }

    public static GameObject CreateChildGameObject(this GameObject go, string name)
    {
        GameObject child = new GameObject();
        child.transform.parent = go.transform;
        child.name = name;
        return child;
    }

    public static void FindOrCreateChildTransform(this GameObject go, string name, ref Transform fieldToInit, Vector3 localPosition = default(Vector3))
    {
        // An already assigned field is left untouched. Otherwise the field is looked up by name
        // among the children before a new child is created.
        if (fieldToInit == null)
            fieldToInit = go.transform.FindChild(name);

        if (fieldToInit == null)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = go.transform;
            // The local position is only applied to a newly created child, never to one that was
            // found.
            child.transform.localPosition = localPosition;
            fieldToInit = child.transform;
        }
    }
}
