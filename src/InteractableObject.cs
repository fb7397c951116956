using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Its own BoxCollider gives the reach (Door reads it on the zones it adds). Besides the sources
/// beside it, the object is itself a source: when InteractableReactions sit on it, using it runs
/// them all.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class InteractableObject : MonoBehaviour, InteractionSource
{
    public Sprite icon;
    public Transform hudHook;
    public string contextHelp;

    public delegate void OnUsed();
    /// <summary>
    /// Called after any of its interactions is activated.
    /// </summary>
    public OnUsed onUsed;

    public List<Outline> higlightOutlines = new List<Outline>();
    private List<InteractionSource> interactionSources = new List<InteractionSource>();

    private List<Collider> colliders;

    private InteractableHudUi hud;

    /// <summary>
    /// Init must run before the other members are used, because colliders is only filled here.
    /// </summary>
    public void Init()
    {
        this.colliders = GetComponentsInChildren<Collider>().ToList();

        //Collecting components with InteractionSource interface then caching it in interactionSources list
        foreach (var component in GetComponents(typeof(InteractionSource)))
        {
            this.interactionSources.Add((InteractionSource)component);
        }

        //Setting highlight outline components if they haven't been set in inspector
        if (higlightOutlines.Count == 0)
        {
            // Outlines set in the inspector are kept; only an empty list is filled from the
            // children, which lets Door supply its moving parts.
            higlightOutlines.AddRange(GetComponentsInChildren<Outline>());
        }

        MonoBehaviourExtensions.FindOrCreateChildTransform(gameObject, "HudHook", ref hudHook, new Vector3());

        if (icon != null)
        {
            this.hud = IngameUi.instance.AddInteractableHud(this);

            // Every outline needs a Renderer, and with an icon set at least one outline must exist
            // or the average below divides by zero.
            var renderers = higlightOutlines.Select(h => h.GetComponent<Renderer>());

            Vector3 center = Vector3.zero;
            Vector3 extents = Vector3.zero;
            foreach (var renderer in renderers)
            {
                center += renderer.bounds.center;
                extents += renderer.bounds.extents;
            }
            extents.x = 0;
            // The HUD hook sits at the mean of the renderer centers; with centers at (0,0,0) and
            // (2,0,0) it lands at (1,0,0).
            center /= renderers.Count();

            this.hudHook.transform.position = center;
        }
        
        SetOutlinesEnabled(false);
    }

    public IEnumerable<Interaction> GetActiveInteractions(CharacterBase user)
    {
        // Sources are asked again on every call, so their current state decides what is offered.
        return interactionSources.SelectMany(i => i.GetInteractions(user));
    }

    /// <summary>
    /// One USE interaction that runs every reaction on this object; none without reactions or
    /// while this component is disabled (Door turns off the zone that does not fit its state).
    /// </summary>
    public List<Interaction> GetInteractions(CharacterBase user)
    {
        List<Interaction> interactions = new List<Interaction>();
        InteractableReaction[] reactions = GetComponents<InteractableReaction>();

        if (enabled && reactions.Length > 0)
        {
            interactions.Add(new GenericInteraction(contextHelp, InteractionType.USE, this,
                activator => { foreach (var reaction in reactions) reaction.React(); }));
        }

        return interactions;
    }

    public void SetOutlinesEnabled(bool newState)
    {
        if (newState)
        {
            foreach (Outline outline in higlightOutlines)
            {
                outline.SetEnabled();
            }
            if (this.hud != null)
            {
                hud.Show();
            }
        }
        else
        {
            foreach (Outline outline in higlightOutlines)
            {
                outline.SetDisabled();
            }

            if (this.hud != null)
            {
                hud.Hide();
            }
        }
    }

    public bool TestDistance(Vector3 position, float range)
    {
        // Distance runs to the nearest collider bounds, so a large object can be reached at its
        // edge. There must be at least one collider.
        float minDistance = this.colliders.Min(col => Vector3.Distance(position, col.ClosestPointOnBounds(position)));
        return minDistance <= range;
    }

    public void RemoveHighlights()
    {
        foreach (Outline outline in higlightOutlines)
        {
            ItemHighlight highlight = outline.GetComponent<ItemHighlight>();

            if (highlight != null)
            {
                highlight.Disable();
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.5f, 1f, 0f, 0.7f);
        foreach (var item in GetComponentsInChildren<Collider>())
        {
            var bounds = item.bounds;
            Gizmos.DrawCube(bounds.center, item.bounds.size);
        }
    }

    public void DestroyHud()
    {
        if (this.hud != null)
        {
            // Destroying the HUD is permanent; later Show or Hide calls do nothing because the
            // destroyed object compares equal to null.
            Destroy(this.hud.gameObject);
        }
    }
}
