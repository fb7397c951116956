/*
 * An item that, once lit, burns for a delay, then spawns a damage-dealer prefab at its position,
 * alerts nearby characters and destroys itself. It can be lit through the world-use interaction or
 * by its Explodable component's explode event. Both paths set lightUp, which removes the light-up
 * interaction, and show the fire particles.
 */
using UnityEngine;
using System.Collections;

public class CanisterItem : ItemBase {

    public GameObject damageDealerPrefab;

    public ParticleSystem firePs;
    public float panicRadius = 5f;
    public string fireContextHelp;

    public float explosionDelayMin = 5f;
    public float explosionDelayMax = 5f;

    public OnExploded onExploded;

    private bool lightUp;
    private Explodable explodable;

    public override void Awake() {
        base.Awake();

        explodable = GetComponent<Explodable>();
        if (explodable) {
            explodable.onExplode += OnExplode;
        }

        firePs.gameObject.SetActive(false);
    }

    void OnExplode() {
        lightUp = true;
        firePs.gameObject.SetActive(true);
        // An explode event waits a random time between the min and max delays. With both at the
        // default of 5, that is exactly 5 seconds. Lighting it by hand always uses the minimum
        // delay.
        StartCoroutine(ExplodeAfter(Random.Range(explosionDelayMin, explosionDelayMax)));
    }

    void FireCallback(GameObject activator) {
        lightUp = true;
        firePs.gameObject.SetActive(true);
        MakePickable(false);
        StartCoroutine(ExplodeAfter(explosionDelayMin));
    }

    IEnumerator ExplodeAfter(float explosionDelay) {
        yield return new WaitForSeconds(explosionDelay);
        ActualExplode();
    }

    void ActualExplode() {
        // Without a prefab there is no damage, no alert and no onExploded event, but the object is
        // still destroyed.
        if(damageDealerPrefab != null) {
            EpisodeController.instance.characters.AlertAllCharactersAroundPoint(transform, panicRadius);
            GameObject gmo = Instantiate(damageDealerPrefab, transform.position, Quaternion.identity);
            DamageDealerBase ddb = (DamageDealerBase)gmo.GetComponent(typeof(DamageDealerBase));
                if (ddb != null)
                    ddb.DealDamage();

            if(onExploded != null) {
                onExploded();
            }
        }

        Destroy(gameObject);
    }

    protected override Interaction GetInventoryUseInteraction() {
        return null;
    }

    protected override Interaction GetWorldUseInteraction() {
        if (lightUp) {
            return null;
        }
        else {
            return new GenericInteraction(fireContextHelp, InteractionType.USE, io, FireCallback);
        }
    }

    public delegate void OnExploded();
}
