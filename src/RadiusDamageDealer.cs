using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Deals damage once to every DamageTarget whose collider lies within radius, and shows the radius
/// through a DamagePromt below it when there is one.
/// </summary>
public class RadiusDamageDealer : DamageDealerBase
{
    public float radius = 5f;
    public int damage = 100;

    public override void DealDamage()
    {
        DamagePromt promt = GetComponentInChildren<DamagePromt>();
        if (promt != null)
        {
            promt.Init(radius);
        }

        // A target with several colliders is hurt only once.
        HashSet<DamageTarget> hit = new HashSet<DamageTarget>();
        foreach (Collider col in Physics.OverlapSphere(transform.position, radius))
        {
            DamageTarget target = (DamageTarget)col.GetComponent(typeof(DamageTarget));
            if (target != null && hit.Add(target))
            {
                target.DealDamage(damage);
            }
        }
    }
}
