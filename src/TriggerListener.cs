/*
 * Forwards trigger entries on its BoxCollider to a multicast delegate that callers add to and
 * remove from.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TriggerListener : MonoBehaviour {

    public delegate void OnEntered(GameObject go);

    public OnEntered subscribers;
	
    public void Subscrive(OnEntered onEntered)
    {
        subscribers += onEntered;
    }

    public void UnSubscrive(OnEntered onEntered)
    {
        subscribers -= onEntered;
    }

    void OnTriggerEnter(Collider other)
    {
        // Every subscriber receives the entering GameObject, with no filtering by tag.
        subscribers(other.gameObject);
    }
}
