/*
 * Plays a flush sound at this object's position when used, at most once every three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToiletFlush : MonoBehaviour, InteractionSource
{
    public string contextHelp;

    public EpisodeControllerSounds.SoundEffectEntry clip;

    private InteractableObject io;

    private bool used;

    public void Awake()
    {
        io = GetComponent<InteractableObject>();
    }

    public List<Interaction> GetInteractions(CharacterBase user)
    {
        // The interaction is always offered, even during the cooldown.
        List<Interaction> interactions = new List<Interaction>();
        interactions.Add(
            new GenericInteraction(this.contextHelp, InteractionType.USE, 
                this.io, PlaySound, 0));
        return interactions;
    }

    private void PlaySound(GameObject activator)
    {
        // Uses within the cooldown play nothing, though GenericInteraction still fires the
        // target's onUsed after this returns.
        if (used)
        {
            return;
        }

        used = true;

        EpisodeController.instance.sounds.PlayOneShot(clip, gameObject.transform.position);

        StartCoroutine(EndCooldown());
    }

    IEnumerator EndCooldown()
    {
        yield return new WaitForSeconds(3);
        used = false;
    }
}
