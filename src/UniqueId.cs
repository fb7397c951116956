/*
 * Holds a GUID string that save helpers use to tell apart each object's stored values.
 */
using UnityEngine;
using System;

public class UniqueId : MonoBehaviour 
{
    [ReadOnly] [SerializeField]
    public string guidAsString;

    public void Generate()
    {
        // Each call replaces the id. Any values saved under the old id are then no longer found.
        guidAsString = Guid.NewGuid().ToString();
    }

    public bool IsEmpty()
    {
        return string.IsNullOrEmpty(guidAsString);
    }
}
