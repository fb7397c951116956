/*
 * An inventory item that applies a character effect to the nearest living interactable actor
 * within two units of the item. The inventory interaction is offered only when such a target
 * exists. When it is chosen, the target is looked up again at use time, and the carrier drops the
 * item if none is found.
 */
using UnityEngine;
using System.Linq;

public class BoozeItem : ItemBase {

    public CharacterEffect characterEffect;

    public string useContextHelp;

    private Actor target;

    protected override Interaction GetInventoryUseInteraction() {

        Actor target = GetTarget();
        
        if(target == null) {
            return null;
        }

        return new GenericInteraction(useContextHelp, InteractionType.USE_ITEM, target.GetComponent<InteractableObject>(), Use);
        
    }

    protected override Interaction GetWorldUseInteraction() {
        return null;
    }

    void Use(GameObject activator) {
        target = GetTarget();
        if(target != null) {
            GiveBooze();
        }
        else {
            CharacterInventory characterInventory = activator.GetComponent<CharacterInventory>();
            characterInventory.DropCurrentItem();
        }
    }

    private void GiveBooze() {
        target.effects.ApplyEffect(characterEffect);
    }

    private Actor GetTarget()
    {
        var navigationRadius = 2;

        var pc = EpisodeController.instance.characters.playerCharacter;
        // Actors are ranked by distance from the player character, not from the item, and the
        // closest living one wins. FirstOrDefault yields null when none are in range.
        return EpisodeController.instance.interactables.GetAllInteractableActorsInRange(transform.position, navigationRadius)
            .Where(a => !a.health.IsDead())
            .OrderBy(ino => Vector3.Distance(pc.transform.position, ino.transform.position)).FirstOrDefault();
    }
}
