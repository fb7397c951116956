using UnityEngine;

/// <summary>
/// The blast of an explosion: CanisterItem spawns one from its prefab and Explodable uses the one
/// on its own object.
/// </summary>
public abstract class DamageDealerBase : MonoBehaviour
{
    public abstract void DealDamage();
}
