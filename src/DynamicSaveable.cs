/*
 * Implements the Saveable interface with members that store and restore no state.
 */
using UnityEngine;


public class DynamicSaveable : Saveable 
{
    public void Awake()
    {
    
    }

    public void Save()
    {
    }

    public void Restore()
    {
    }

    public string GetUid()
    {
        return string.Empty;
    }
}
