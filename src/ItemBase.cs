/*
 * Shared base for items that characters pick up, carry and use. World interactions offer a pickup
 * while pickable, plus the subclass's world use. Inventory interactions offer a drop unless
 * undroppable, plus the subclass's inventory use. Taking the item hides it by disabling its
 * colliders and renderers and making its rigidbody kinematic; UnMarkTaken reverses each step.
 * owner records the carrying inventory and decides ItemPicked.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(Collider))]
public abstract class ItemBase : MonoBehaviour, InteractionSource {
    public Sprite iconSprite;
    [ReadOnly]
    public int chargesLeft = -1;
    public string pickupContextHelp;
    public string dropContextHelp = "Drop";
    public bool undropppable;

    /// <summary>
    /// pickable only controls whether the pickup interaction is offered. Subclasses toggle it with
    /// MakePickable.
    /// </summary>
    protected bool pickable = true;
    private Renderer rend;
    private List<Renderer> rendList;
    private List<Collider> colliders;
    private Rigidbody rb;
    protected InteractableObject io;
    protected CharacterInventory owner;

    /// <summary>
    /// The overrides in BearTrapItem and CanisterItem call base.Awake first, so io and the cached
    /// components exist before they use them.
    /// </summary>
    public virtual void Awake() {
        rend = GetComponent<Renderer>();
        // GetComponentsInChildren includes this object's own renderer, so rend is also in rendList
        // and gets toggled twice.
        rendList = gameObject.GetComponentsInChildren<Renderer>().ToList();
        colliders = GetComponents(typeof(Collider)).Select(c => c as Collider).ToList();
        io = GetComponent<InteractableObject>();
        rb = GetComponent<Rigidbody>();
    }

    public List<Interaction> GetUseInteractions() {

        List<Interaction> interactions = new List<Interaction>();

        if (!undropppable) {
            interactions.Add(new GenericInteraction(dropContextHelp, InteractionType.PICK_UP, io, DropCallback));
        }

        // The subclass result is added even when it is null, so the list can hold a null entry
        // that callers must skip.
        interactions.Add(GetInventoryUseInteraction());

        return interactions;
    }

    protected abstract Interaction GetInventoryUseInteraction();
    protected abstract Interaction GetWorldUseInteraction();

    public virtual List<Interaction> GetInteractions(CharacterBase usr) {
        List<Interaction> interactions = new List<Interaction>();

        if (pickable) {
            interactions.Add(new GenericInteraction(pickupContextHelp, InteractionType.PICK_UP, io, PickupCallBack));
        }

        interactions.Add(GetWorldUseInteraction());

        return interactions;
    }

    public void MarkTaken(CharacterInventory characterInventory) {

        owner = characterInventory;
        colliders.ForEach(c => c.enabled = false);
        rend.enabled = false;

        if(rendList != null) {
            foreach (Renderer ren in rendList) {
                ren.enabled = false;
            }
        }
        

        if (rb != null) {
            rb.isKinematic = true;
        }
    }

    public void UnMarkTaken() {

        owner = null;
        colliders.ForEach(c => c.enabled = true);
        rend.enabled = true;

        if (rendList != null) {
            foreach (Renderer ren in rendList) {
                ren.enabled = true;
            }
        }

        if (rb != null) {
            rb.isKinematic = false;
        }
    }

    public void MakePickable(bool newValue) {
        pickable = newValue;
    }

    public bool ItemPicked() {
        return owner != null;
    }

    private void PickupCallBack(GameObject activator) {
        CharacterInventory characterInventory = activator.GetComponent<CharacterInventory>();
        if(characterInventory) {
            // Pickup goes through the activator's inventory. Activators without a
            // CharacterInventory get nothing.
            characterInventory.TakeItem(this);
        }
    }

    private void DropCallback(GameObject activator) {
        CharacterInventory characterInventory = activator.GetComponent<CharacterInventory>();
        characterInventory.DropCurrentItem();
    }
}
