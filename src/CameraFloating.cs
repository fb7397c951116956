/*
 * Circles the object in local X and Y with radius force, one loop every 2π seconds.
 */
using UnityEngine;

public class CameraFloating : MonoBehaviour
{
    public float force = 1f;
    
    public void Update()
    {
        transform.localPosition = new Vector3(Mathf.Sin(Time.time) * force, Mathf.Cos(Time.time) * force, 0);
    }
}
