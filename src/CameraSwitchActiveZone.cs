/*
 * A trigger volume that switches the episode camera to its assigned camera handler while an object
 * on a matching layer is inside it, and deactivates that handler on exit.
 */
using UnityEngine;

public class CameraSwitchActiveZone : MonoBehaviour {
	
	public bool activated = true;
	public LayerMask layerMask;
	public CameraHandler cameraHandler;

    void OnTriggerEnter(Collider other)
    {
        if (cameraHandler != null && activated && layerMask == (layerMask | (1 << other.gameObject.layer)))
        {
            EpisodeController.instance.cameras.ActivateCameraHandler(cameraHandler);
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Exit skips the activated check, so a handler switched on before the zone was turned off
        // is still switched off when the object leaves.
        if (cameraHandler != null && layerMask == (layerMask | (1 << other.gameObject.layer)))
        {
            EpisodeController.instance.cameras.DeactivateCameraHandler(cameraHandler);
        }
    }

	public void Awake(){
		BoxCollider col = GetComponent<BoxCollider>();
		col.isTrigger = true;
	}

	void OnDrawGizmos(){
		Gizmos.matrix = transform.localToWorldMatrix;
		
		Gizmos.color = new Color(0.2f,0.2f,0.2f,(activated)?0.2f:0.1f);
        Gizmos.DrawCube(Vector3.zero, Vector3.one);
	}
}
