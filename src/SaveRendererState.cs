/*
 * Saves whether the sibling Renderer is enabled and restores it, keyed by this component's
 * UniqueId.
 */
using UnityEngine;

[RequireComponent(typeof(UniqueId))]
public class SaveRendererState : MonoBehaviour, Saveable
{
    private Renderer rend;

    public void Awake()
    {
        // Save and Restore both rely on this cached renderer, so a Renderer must be on the same
        // GameObject.
        rend = GetComponent<Renderer>();
    }
    
    public void Save()  
    {
        this.SaveValue<bool>(rend.enabled, "renderer.enabled");
    }

    public void Restore()
    {
        rend.enabled = this.LoadValue<bool>("renderer.enabled"); 
    }

    public string GetUid()
    {
        return this.GetDefaultUid();
    }
}
