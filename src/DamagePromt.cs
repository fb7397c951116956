/*
 * Shows a projected circle: the Projector is hidden on Awake, and Init turns it on with the given
 * radius as its orthographic size.
 */
using UnityEngine;

public class DamagePromt : MonoBehaviour 
{
    private Projector projector;

    public void Awake()
    {
        projector = GetComponent<Projector>();
        projector.enabled = false;
    }

    public void Init(float radius)
    {
        projector.enabled = true;
        projector.orthographicSize = radius;
    }
}
