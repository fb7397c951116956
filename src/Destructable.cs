/*
 * Breakable object built from child rigidbodies held frozen until damage arrives. Awake makes each
 * child body kinematic and disables its collider; the first DealDamage or DealNonLethalDamage,
 * whatever the amount, frees the pieces, fires onDestruct and destroys the root object.
 */
using UnityEngine;

public class Destructable : MonoBehaviour, DamageTarget 
{    
    #region PRIVATE_FIELDS
    private Rigidbody[] childRb;
    #endregion

    #region EVENTS
    public delegate void OnDestruct();
    public OnDestruct onDestruct;
    #endregion

    #region SETUP
    public void Awake()
    {
        childRb = GetComponentsInChildren<Rigidbody>();

        foreach (var rb in childRb)
        {
            rb.isKinematic = true;
            rb.GetComponent<Collider>().enabled = false;
        }
    }
    #endregion

    #region DAMAGE
    public void DealDamage(int amount)
    {
        Destruct();
    }

    public void DealNonLethalDamage(int amount)
    {
        Destruct();
    }

    public bool IsUnconcious()
    {
        return false;
    }

    public bool IsDead()
    {
        return false;
    }

    private void Destruct()
    {
        foreach (var rb in childRb)
        {
            rb.isKinematic = false;
            // Unparenting lets the pieces outlive the Destroy of this object below.
            rb.transform.parent = null;
            rb.GetComponent<Collider>().enabled = true;
        }

        if (onDestruct != null)
        {
            onDestruct();
        }
        
        Destroy(gameObject);
    }
    #endregion
}
