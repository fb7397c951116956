/*
 * Each LateUpdate sets the world Y coordinate to zPos and leaves X and Z as they are.
 */
using UnityEngine;

public class KeepZPosition : MonoBehaviour
{
    public float zPos;
    
    public void Start()
    {
        
    }

    public void LateUpdate()
    {
        transform.position = new Vector3(transform.position.x, zPos, transform.position.z);
    }
}
