using UnityEngine;
using System;

public class UniqueId : MonoBehaviour 
{
    [ReadOnly] [SerializeField]
    public string guidAsString;

    /// <summary>
    /// With no editor to call Generate, an empty id is taken from the hierarchy path, which stays
    /// the same from run to run; ValidateSaveables reports a path that repeats.
    /// </summary>
    public void Awake()
    {
        if (IsEmpty())
        {
            guidAsString = transform.GetHierarchyAsString();
        }
    }

    /// <summary>
    /// Each call replaces the id, so values saved under the old one are no longer found.
    /// </summary>
    public void Generate()
    {
        guidAsString = Guid.NewGuid().ToString();
    }

    public bool IsEmpty()
    {
        return string.IsNullOrEmpty(guidAsString);
    }
}
