/*
 * A melee item whose inventory interaction attacks the nearest living actor within range that has
 * a clear line of sight from the owner. When the attack animation reports a hit, the target takes
 * damage and shows blood, and the camera shakes. Nearby characters are scared and alerted, each
 * within its own radius.
 */
using UnityEngine;
using System.Linq;

public class KnifeItem : ItemBase {
    public string attackContextHelp;
    public float range = 4f;
    public int damage;
    public float scareRadius = 7f;
    public float noiseScareRadius = 4f;

    private Actor target;

    void Use(GameObject activator) {
        owner.SelectItem(0);
        PlayerCharacter player = activator.GetComponent<PlayerCharacter>();
        target = GetTarget();

        EpisodeController.instance.sounds.PlaySoundById("KnifeHit");
            
        if (target != null) {
            // Animation 0 plays when the target is in front of the player's sensor, and 1
            // otherwise. Without a target the swing plays with no hit callback, so no damage is
            // dealt.
            player.animations.PlayAttackAnimation(player.sensor.IsInFront(target.transform) ? 0 : 1, OnHit);
        }
        else {
            player.animations.PlayAttackAnimation(0);
        }


    }

    void OnHit(bool success) {
        if (!success) {
            return;
        }

        EpisodeController.instance.cameras.currentCamera.AddShake(0.3f);

        target.health.DealDamage(damage);
        target.animations.ShowBloodStrike(damage);

        EpisodeController.instance.characters.ScareAllCharactersAroundPoint(transform, scareRadius);
        EpisodeController.instance.characters.AlertAllCharactersAroundPoint(transform, noiseScareRadius);
    }

    private Actor GetTarget() {
        var pc = EpisodeController.instance.characters.playerCharacter;
        
        return EpisodeController.instance.interactables.GetAllInteractableActorsInRange(transform.position, range)
            .Where(a => !a.health.IsDead())
            .OrderBy(ino => Vector3.Distance(pc.transform.position, ino.transform.position))
            .Where(CheckRaycast)
            .FirstOrDefault();

    }

    private bool CheckRaycast(Actor actor) {
        RaycastHit hit;
        // The ray from the owner's raycasting point must hit the actor's own GameObject within
        // range. Any collider in between blocks it.
        return Physics.Raycast(owner.raycastingPoint.position,
            actor.raycastingPoint.position - owner.raycastingPoint.position, out hit, range) &&
            hit.collider.gameObject == actor.gameObject;
    }

    protected override Interaction GetInventoryUseInteraction() {

        Actor target = GetTarget();
        return new GenericInteraction(attackContextHelp, InteractionType.USE_ITEM, target == null ? null : target.GetComponent<InteractableObject>(), Use);
    }

    protected override Interaction GetWorldUseInteraction() {
        return null;
    }

}
