/*
 * Spins the object each frame by per-axis speeds in degrees per second, and stops while the
 * episode's time machine is paused.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {

    public float rotationSpeedX, rotationSpeedY, rotationSpeedZ;

    // Update is called once per frame
    public void Update () {
        if(EpisodeController.instance.timeMachine.IsPaused())
            return;

        // Multiplying by deltaTime makes each speed a rate per second. For example, 90 on Y turns
        // the object a quarter turn each second.
        transform.Rotate(new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime);
    }
}
