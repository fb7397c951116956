/*
 * Each frame, even in edit mode, sizes the camera so one world unit spans zoom pixels.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraPixelSize : MonoBehaviour {
	
	private Camera cam;
	
	public float zoom = 2;
	
	public void Start () {
		cam = GetComponent<Camera>();
	}
	
	void Update () {
		// Example: a 720-pixel-high screen at zoom 2 gives size 180, a half-height of 180 world
		// units.
		cam.orthographicSize = Screen.height/2F/zoom;
	}
}
