/*
 * Explosive that, once used, waits for the first non-player character to enter its trigger and
 * then blows up. Use sets activated, shows the damage particles and drops the highlights and HUD.
 * The next qualifying OnTriggerEnter runs Act, which sets used, hides the trap and its particles,
 * lets the Explodable go off and alerts characters within panicRadius. It works once: after used
 * is set, no interaction is offered and triggers are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Explodable))]
[RequireComponent(typeof(InteractableObject))]
public class SmallExplosiveOnNpcTrap : MonoBehaviour, InteractionSource
{
    public string contextHelp;

    public float panicRadius;

    public BoxCollider trigger;

    public ParticleSystem damagePs;

    private InteractableObject io;

    private bool activated;
    private bool used;

    private Explodable explodable;

    public void Awake()
    {
        this.io = GetComponent<InteractableObject>();

        if (this.trigger == null)
        {
            Debug.LogWarning("No trigger is attached to this Trap " + this.gameObject.name);
        }
        else
        {
            this.trigger.isTrigger = true;
        }

        this.explodable = this.GetComponent<Explodable>();
        // Stays false until Act sets it just before calling ExplodeIfPossible.
        this.explodable.canExplode = false;
        this.damagePs.gameObject.SetActive(false);
    }

    public List<Interaction> GetInteractions(CharacterBase user)
    {
        if (activated || used)
        {
            return new List<Interaction>();
        }

        List<Interaction> interactions = new List<Interaction>();
        interactions.Add(
            new GenericInteraction(this.contextHelp, InteractionType.USE,
                this.io, ActivateTrap, 7));
        return interactions;
    }

    private void ActivateTrap(GameObject activator)
    {
        if (used)
        {
            return;
        }

        activated = true;

        damagePs.gameObject.SetActive(true);

        foreach (var highlight in GetComponentsInChildren<ItemHighlight>())
        {
            highlight.Disable();
        }

        io.DestroyHud();
    }
    private void OnTriggerEnter(Collider other)
    {
        // Only characters that enter after activation count; ones already inside when the trap is
        // used raise no enter event until they leave and come back.
        if (!activated || used)
        {
            return;
        }

        CharacterHealth ch = other.gameObject.GetComponent<CharacterHealth>();

        if (ch == null)
        {
            return;
        }

        if (other.gameObject == EpisodeController.instance.characters.playerCharacter.gameObject)
        {
            return;
        }

        this.Act(ch);
    }

    private void Act(CharacterHealth ch)
    {
        // The flags change first, so a second entry in the same step finds used set and returns.
        activated = false;
        used = true;

        // Expects a Renderer on the trap object itself.
        GetComponent<Renderer>().enabled = false;
        damagePs.gameObject.SetActive(false);

        explodable.canExplode = true;
        explodable.ExplodeIfPossible();

        EpisodeController.instance.characters.AlertAllCharactersAroundPoint(transform, panicRadius);
    }
}
