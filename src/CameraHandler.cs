/*
 * Init leaves its Camera disabled and initializes every CameraMotor on the same GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraHandler : MonoBehaviour {
    Camera camera;

    public int priority;

    public void Init()
    {
        camera = GetComponent<Camera>();
        camera.enabled = false;

        foreach(var motor in GetComponents<CameraMotor>())
        {
            motor.Init();
        }
    }
}
