/*
 * Abstract camera motor; CameraHandler.Init calls Init on every motor on the same GameObject.
 */
using UnityEngine;

public abstract class CameraMotor : MonoBehaviour
{	
    public abstract void Init();
}
