/*
 * Keeps the world rotation the object had at Start, setting it again in each LateUpdate.
 */
using UnityEngine;

public class KeepOriginalRotation : MonoBehaviour
{
    
    private Quaternion originalRotation;
    
    public void Start()
    {
        originalRotation = transform.rotation;
    }

    public void LateUpdate()
    {
        transform.rotation = originalRotation;
    }
}
