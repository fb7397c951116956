/*
 * Bomb that explodes explosionDelay seconds after it is used. Use sets activated, which stops
 * further interactions, shows the damage particles and removes the highlights and HUD. A coroutine
 * then waits, lets the Explodable go off, alerts characters within panicRadius and hides the
 * particles. It can be used once, since activated is never cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Explodable))]
[RequireComponent(typeof(InteractableObject))]
public class DelayedExplosiveTrap : MonoBehaviour, InteractionSource
{
    public string contextHelp;

    public float explosionDelay;
    public float panicRadius;

    public ParticleSystem damagePs;

    private InteractableObject io;

    private bool activated;

    private Explodable explodable;

    public void Awake()
    {
        this.io = GetComponent<InteractableObject>();
        this.explodable = this.GetComponent<Explodable>();
        // Stays false until the delay ends, and ExplodeAfter sets it just before calling
        // ExplodeIfPossible.
        this.explodable.canExplode = false;
        this.damagePs.gameObject.SetActive(false);
    }

    public List<Interaction> GetInteractions(CharacterBase user)
    {
        if (activated)
        {
            return new List<Interaction>();
        }

        List<Interaction> interactions = new List<Interaction>();
        interactions.Add(
            new GenericInteraction(this.contextHelp, InteractionType.USE,
                this.io, ActivateTrap, 0));
        return interactions;
    }

    private void ActivateTrap(GameObject activator)
    {
        activated = true;
                      
        damagePs.gameObject.SetActive(true);

        foreach (var highlight in GetComponentsInChildren<ItemHighlight>())
        {
            highlight.Disable();
        }

        io.DestroyHud();

        StartCoroutine(ExplodeAfter(explosionDelay));
    }

    IEnumerator ExplodeAfter(float explosionDelay)
    {
        // Example: explosionDelay 3 gives a blast three seconds after use.
        yield return new WaitForSeconds(explosionDelay);

        explodable.canExplode = true;
        explodable.ExplodeIfPossible();

        EpisodeController.instance.characters.AlertAllCharactersAroundPoint(transform, panicRadius);

        damagePs.gameObject.SetActive(false);
    }
}
