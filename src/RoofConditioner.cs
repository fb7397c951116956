/*
 * Trap that hurts non-player characters standing in its trigger at the moment it is used. Using it
 * sets pushVictim. While the flag holds, OnTriggerStay deals 200 damage to each such character and
 * speeds the Animator to 5. Update clears the flag every frame and eases the speed back by one per
 * second.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoofConditioner : MonoBehaviour, InteractionSource
{
    public string trapContextHelp;

    private InteractableObject io;

    public BoxCollider trigger;
    private Animator anim;

    private bool pushVictim;

    private int damage = 200;

    public void Awake()
    {
        this.io = GetComponent<InteractableObject>();
        this.anim = GetComponent<Animator>();

        if (this.trigger == null)
        {
            Debug.LogWarning("No trigger is attached to this Trap " + this.gameObject.name);
        }
        else
        {
            this.trigger.isTrigger = true;
        }
    }

    public List<Interaction> GetInteractions(CharacterBase user)
    {
        List<Interaction> interactions = new List<Interaction>();
        interactions.Add(
            new GenericInteraction(this.trapContextHelp, InteractionType.USE, 
                this.io, PushVictimCallbach, 0));
        return interactions;
    }

    private void PushVictimCallbach(GameObject activator)
    {
        pushVictim = true;
    }

    void OnTriggerStay(Collider other)
    {
        CharacterHealth ch = other.gameObject.GetComponent<CharacterHealth>();

        if (ch == null)
        {
            return;
        }

        if (other.gameObject != EpisodeController.instance.characters.playerCharacter.gameObject && pushVictim)
        {
            Act(ch);
        }
    }

    private void Act(CharacterHealth ch)
    {
        ch.DealDamage(damage);
        anim.speed = 5;
    }

    private void Update()
    {
        // The flag lasts at most until this component's next Update, so only the trigger-stay
        // calls in between deal damage.
        pushVictim = false;
        SlowDownAnimation();
    }

    void SlowDownAnimation()
    {
        // From 5 the speed falls by Time.deltaTime each frame and reaches about 1 after four
        // seconds.
        if (anim.speed > 1)
        {
            anim.speed -= Time.deltaTime;
        }
    }
}
