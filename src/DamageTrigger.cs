/*
 * Trigger volume that, while activated, deals a fixed damage amount to any entering collider whose
 * own GameObject has a DamageTarget component, playing the optional sound at the trigger's
 * position first. It starts activated; Deactivate and Activate toggle it.
 */
using UnityEngine;

public class DamageTrigger : MonoBehaviour
{
    #region PRIVATE_FIELDS
    private bool activated = true;
    #endregion

    #region PUBLIC_FIELDS
    public EpisodeControllerSounds.SoundEffectEntry sound;
    public int onEnterDamageAmount;
    #endregion

    #region PHYSICS
    private void OnTriggerEnter(Collider other)
    {
        if (!activated)
        {
            return;
        }

        DamageTarget damageTarget = other.GetComponent<DamageTarget>();

        if (damageTarget == null)
        {
            return;
        }

        if (sound != null)
        {
            EpisodeController.instance.sounds.PlayOneShot(sound, transform.position);
        }
        
        damageTarget.DealDamage(onEnterDamageAmount);
    }
    #endregion

    #region PUBIC_API
    public void Activate()
    {
        activated = true;
    }

    public void Deactivate()
    {
        activated = false;
    }
    #endregion
}
