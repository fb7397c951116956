/*
 * Electric trap with three states. While idle it offers a USE interaction. While active, with
 * enable set, it loops its sounds, shows its particle objects and hurts non-player characters that
 * enter its trigger. Once spent, with used set, nothing more happens. Activation starts a
 * disableTime timer, and the trap also disarms early once maxVictimCount distinct characters have
 * been hit. Disarming stops the timer, sounds and particles and swaps the trap's own renderer for
 * brokenState's.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InstantElectroTrap : MonoBehaviour, InteractionSource
{
    public string useContext;

    /// <summary>
    /// Seconds the trap stays active if the victim limit is not reached first.
    /// </summary>
    public float disableTime = 60;

    public Transform damagePosition;
    public float range = 4;
    public int maxVictimCount = 4;

    public GameObject activePs;
    public GameObject damageSparksPs;
    public GameObject brokenState;

    public float scareRadius;
    public float noiseScareRadius;

    public BoxCollider trigger;
    public ParticleSystem attackPs;

    public EpisodeControllerSounds.SoundEffectEntry[] clips;

    private InteractableObject io;

    private Actor target;
    private bool enable;
    private bool used;

    private Coroutine disarmTimer;

    /// <summary>
    /// Dealt on every qualifying trigger entry.
    /// </summary>
    private int damage = 5;

    /// <summary>
    /// Instance ids of characters hit so far. A repeat entry hurts again but is counted once.
    /// Example: with the defaults, one character entering three times takes 15 damage and counts as
    /// 1, and a fourth distinct character disarms the trap.
    /// </summary>
    private List<int> victimList = new List<int>();

    public void Awake()
    {
        this.io = GetComponent<InteractableObject>();

        this.ChangeObjectActiveState(activePs, false);
        this.ChangeObjectActiveState(damageSparksPs, false);
        // brokenState's renderer stays hidden until DisarmTrap shows it.
        this.ChangeObjectRendererState(brokenState, false);

        if (this.trigger == null)
        {
            Debug.LogWarning("No trigger is attached to this Trap " + this.gameObject.name);
        }
        else
        {
            // Marking it a trigger lets characters walk through it while still raising
            // OnTriggerEnter.
            this.trigger.isTrigger = true;
        }
    }

    public List<Interaction> GetInteractions(CharacterBase user)
    {
        if (used || enable)
        {
            return new List<Interaction>();
        }

        List<Interaction> interactions = new List<Interaction>();
        interactions.Add(
            new GenericInteraction(this.useContext, InteractionType.USE,
                this.io, this.ActivateTrap, 0));
        return interactions;
    }

    private void ActivateTrap(GameObject activator)
    {
        // Repeats the GetInteractions check so that an interaction gathered before activation
        // cannot start the trap twice.
        if (used || enable)
        {
            return;
        }
        enable = true;

        //отключим подстветку
        foreach (var highlight in GetComponentsInChildren<ItemHighlight>())
        {
            highlight.Disable();
        }
        //и hud тоже отключим
        this.io.DestroyHud();

        // Looping sounds are started for each clip entry here; StopSounds stops them by each
        // entry's audioClip.
        this.StartSounds();
        this.ChangeObjectActiveState(activePs, true);
        this.ChangeObjectActiveState(damageSparksPs, true);

        //через некоторое время отключим ловушку
        disarmTimer = StartCoroutine(DisarmTrapTimer());
    }

    private void StartSounds()
    {
        if (clips == null || clips.Length == 0)
        {
            return;
        }

        foreach (var os in clips)
        {
            EpisodeController.instance.sounds.PlayLoop(os, transform.position);
        }
    }

    private void StopSounds()
    {
        if (clips == null || clips.Length == 0)
        {
            return;
        }

        foreach (var os in clips)
        {
            EpisodeController.instance.sounds.StopSound(os.audioClip);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        CharacterHealth ch = other.gameObject.GetComponent<CharacterHealth>();

        if (ch == null)
        {
            return;
        }
        
        // The player character is never harmed.
        if (other.gameObject == EpisodeController.instance.characters.playerCharacter.gameObject)
        {
            return;
        }

        // Characters that are being carried, with Liftable.lifted set, are ignored. enable is
        // false both before activation and after disarming.
        if (enable && !other.GetComponent<Liftable>().lifted)
        {
            this.Act(ch);
        }
    }

    private void Act(CharacterHealth ch)
    {
        // The attack particles are moved to the victim and fire a burst of 30.
        attackPs.transform.position = ch.transform.position;
        attackPs.Emit(30);

        ch.DealDamage(damage);

        if (!victimList.Contains(ch.GetInstanceID()))
        {
            victimList.Add(ch.GetInstanceID());
        }

        if (victimList.Count >= maxVictimCount)
        {
            DisarmTrap();
        }
    }

    private IEnumerator DisarmTrapTimer()
    {
        yield return new WaitForSeconds(disableTime);
        DisarmTrap();
    }

    private void DisarmTrap()
    {
        // Stops the pending timer, which matters when the victim limit disarms the trap early.
        StopCoroutine(disarmTimer);
        enable = false;
        used = true;

        this.StopSounds();
        this.ChangeObjectActiveState(activePs, false);
        this.ChangeObjectActiveState(damageSparksPs, false);

        //if brokenState is separate object
        if (this.brokenState != null)
        {
            this.ChangeObjectRendererState(gameObject, false);
        }

        // With no brokenState both renderer calls skip it, leaving the trap's own renderer
        // visible.
        this.ChangeObjectRendererState(brokenState, true);
    }

    private void ChangeObjectActiveState(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }
    private void ChangeObjectRendererState(GameObject go, bool state)
    {
        if (go != null)
        {
            // Expects a Renderer on go itself, not on its children.
            go.GetComponent<Renderer>().enabled = state;
        }
    }
}
