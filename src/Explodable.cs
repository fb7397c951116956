using UnityEngine;

/// <summary>
/// Blows up once, when asked or when damaged, unless canExplode holds it back. Listeners hear of it
/// through onExplode, and a DamageDealerBase on the same object deals the blast.
/// </summary>
public class Explodable : MonoBehaviour, DamageTarget
{
    public delegate void OnExplode();
    public OnExplode onExplode;

    public bool canExplode = true;

    private bool exploded;

    public void ExplodeIfPossible()
    {
        if (!canExplode || exploded)
        {
            return;
        }

        // Set first, so a blast that reaches this object again does nothing.
        exploded = true;

        if (onExplode != null)
        {
            onExplode();
        }

        DamageDealerBase damageDealer = (DamageDealerBase)GetComponent(typeof(DamageDealerBase));
        if (damageDealer != null)
        {
            damageDealer.DealDamage();
        }
    }

    public void DealDamage(int amount)
    {
        ExplodeIfPossible();
    }

    public void DealNonLethalDamage(int amount)
    {
        ExplodeIfPossible();
    }

    public bool IsUnconcious()
    {
        return false;
    }

    public bool IsDead()
    {
        return exploded;
    }
}
