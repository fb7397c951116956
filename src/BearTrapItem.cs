/*
 * A pickable trap that snaps shut on a character with a health component when that character walks
 * into it while it is set. It deals random damage and scares nearby characters. Here activated is
 * true when the trap is sprung. Awake starts it sprung. The world-use interaction calls Reset,
 * which sets the trap (activated false, not pickable). Act springs it again and makes it pickable.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class BearTrapItem : ItemBase {

    public BoxCollider trigger;
    public float panicRadius = 5f;
    public string setTrapContextHelp;
    public int damage = 1000;

    private Explodable explodable;

    public bool activated;

    private Animator anim;

    public override void Awake() {
        base.Awake();

        anim = GetComponentInChildren<Animator>();

        activated = true;

        if (trigger == null) {
            Debug.LogWarning("No trigger is attached to this Trap " + gameObject.name);
        }
        else {
            trigger.isTrigger = true;
        }
    }

    protected override Interaction GetInventoryUseInteraction() {
        return null;
    }

    protected override Interaction GetWorldUseInteraction() {
        if (activated) {
            return new GenericInteraction(setTrapContextHelp, InteractionType.USE, io, ResetCallback);
        }
        return null;
    }

    void ResetCallback(GameObject activator) {
        Reset();
    }

    void OnTriggerEnter(Collider other) {

        CharacterHealth ch = other.gameObject.GetComponent<CharacterHealth>();

        if(ch == null) {
            return;
        }

        // Only a set trap fires, and a character that is currently lifted passes over it.
        if (!activated && !other.GetComponent<Liftable>().lifted) {
            Act(ch);
        }
    }

    public void Reset() {

        anim.SetTrigger("Activate");

        activated = false;
        MakePickable(false);
    }
    void Act(CharacterHealth ch) {

        anim.SetTrigger("Attack");

        activated = true;

        EpisodeController.instance.sounds.PlaySoundById("BearTrapAction");

        // Random.Range with ints excludes the upper bound, so damage falls between 5 and damage
        // minus one. With the default of 1000, that is 5 to 999.
        ch.DealDamage(Random.Range(5, damage));

        EpisodeController.instance.characters.ScareAllCharactersAroundPoint(transform, panicRadius);
        MakePickable(true);
    }
}
