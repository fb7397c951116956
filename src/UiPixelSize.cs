/*
 * Sets the CanvasScaler reference height to the screen height divided by zoom each frame: 1080
 * pixels at zoom 3 gives 360.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UiPixelSize : MonoBehaviour
{
	private CanvasScaler canvas;

	public float zoom = 3f;

	public void Start()
	{
		canvas = GetComponent<CanvasScaler>();
	}

	private void Update()
	{
		canvas.referenceResolution = new Vector2(0f, Screen.height / zoom);
	}
}
