/*
 * Wraps a child Camera and does three jobs: it shakes the camera by offsetting its local position
 * around the start position, it moves or snaps the root toward a CameraHandler, and it then pushes
 * the root back so the ground points under three screen corners stay inside the current location's
 * borders. Awake finds the camera, disables it and initialises the visibility and police-presence
 * effects with this instance. If no camera is found, Awake returns before any of that, and the
 * shake transform stays unset. Constant shake is a running total that Update feeds in as a floor
 * for the decaying shake.
 */
using Kino;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	[HideInInspector]
	public Camera cam;

	private float _intensity;

	private Transform _cameraTransform;

	private Vector3 _startPosition;

	private float constantShakeIntensity;

	/// <summary>
	/// Horizontal plane at y = 0, used as the ground for the corner raycasts.
	/// </summary>
	private Plane hPlane;

	public Bokeh bokeh;

	public VisibilityCameraEffect visibilityCameraEffect;

	public PolicePresenseCameraEffect policePresenceCameraEffect;

	public void Awake()
	{
		if (cam == null)
		{
			cam = GetComponentInChildren<Camera>();
		}
		if (cam == null)
		{
			Debug.LogWarning("No camera found on gameobject " + gameObject.name + " or in one of his children.");
			return;
		}
		bokeh = cam.GetComponent<Bokeh>();
		Deactivate();
		_intensity = 0f;
		_cameraTransform = cam.transform;
		_startPosition = _cameraTransform.localPosition;
		hPlane = new Plane(Vector3.up, Vector3.zero);
		visibilityCameraEffect = GetComponent<VisibilityCameraEffect>();
		policePresenceCameraEffect = GetComponent<PolicePresenseCameraEffect>();
		visibilityCameraEffect.Init(this);
		policePresenceCameraEffect.Init(this);
	}

	private void Update()
	{
		// The constant total acts as a floor: while it is above zero, the shake never decays below
		// it.
		AddShake(constantShakeIntensity);
		if (_intensity > 0f)
		{
			_cameraTransform.localPosition = _startPosition + Random.insideUnitSphere * _intensity;
			// Lerp toward 0 with 0.3 keeps 70 percent each frame: 1.0 becomes 0.7, then 0.49.
			_intensity = Mathf.Lerp(_intensity, 0f, 0.3f);
		}
		else
		{
			StopShake();
		}
	}

	public void Activate()
	{
		cam.enabled = true;
	}

	public void Deactivate()
	{
		cam.enabled = false;
	}

	public void MoveToHandler(CameraHandler currentHandler)
	{
		// Covers 10 percent of the remaining distance and rotation per call, so the approach speed
		// depends on how often it is called.
		transform.position = Vector3.Lerp(transform.position, currentHandler.transform.position, 0.1f);
		cam.transform.rotation = Quaternion.Lerp(cam.transform.rotation, currentHandler.transform.rotation, 0.1f);
		ValidateAndFixPosition();
	}

	public void TeleportToHandler(CameraHandler currentHandler)
	{
		transform.position = currentHandler.transform.position;
		cam.transform.rotation = currentHandler.transform.rotation;
		ValidateAndFixPosition();
	}

	/// <summary>
	/// Shake sets the intensity outright, even to a lower value than the current one, while
	/// AddShake only ever raises it.
	/// </summary>
	public void Shake(float intensity)
	{
		StopShake();
		_intensity = intensity;
	}

	public void AddShake(float intensity)
	{
		if (_intensity < intensity)
		{
			_intensity = intensity;
		}
	}

	public void AddConstantShake(float intensity)
	{
		// Adds and removes must be paired with equal amounts; CancelConstantShake drops every
		// contribution at once.
		constantShakeIntensity += intensity;
	}

	public void RemoveConstantShake(float intensity)
	{
		constantShakeIntensity -= intensity;
	}

	public void CancelConstantShake()
	{
		constantShakeIntensity = 0f;
	}

	public void StopShake()
	{
		_intensity = 0f;
		_cameraTransform.localPosition = _startPosition;
	}

	private void ValidateAndFixPosition()
	{
		Camera cam = EpisodeController.instance.cameras.currentCamera.cam;
		float enter;
		// The top check uses the top-right point's z, the left and bottom checks both use the
		// bottom-left point, and the right check uses the bottom-right point.
		Ray topRightRay = Camera.main.ScreenPointToRay(new Vector3(cam.pixelWidth, cam.pixelHeight, 800f));
		hPlane.Raycast(topRightRay, out enter);
		ValidateTop(topRightRay.GetPoint(enter));
		Debug.DrawLine(topRightRay.origin, topRightRay.GetPoint(enter), Color.red);
		Ray bottomLeftRay = Camera.main.ScreenPointToRay(new Vector3(0f, 0f, 800f));
		hPlane.Raycast(bottomLeftRay, out enter);
		ValidateLeft(bottomLeftRay.GetPoint(enter));
		ValidateBottom(bottomLeftRay.GetPoint(enter));
		Debug.DrawLine(bottomLeftRay.origin, bottomLeftRay.GetPoint(enter), Color.red);
		Ray bottomRightRay = Camera.main.ScreenPointToRay(new Vector3(cam.pixelWidth, 0f, 800f));
		hPlane.Raycast(bottomRightRay, out enter);
		ValidateRight(bottomRightRay.GetPoint(enter));
		Debug.DrawLine(bottomRightRay.origin, bottomRightRay.GetPoint(enter), Color.red);
	}

	private void ValidateRight(Vector3 point)
	{
		float clampedX = Mathf.Clamp(point.x, Location.current.locationBorders.GetMinX(), Location.current.locationBorders.GetMaxX());
		// Shifts the camera by how far the point overshoots the border: point x 12 with max x 10
		// moves it by -2, and inside the borders the shift is 0.
		transform.position = new Vector3(transform.position.x - (point.x - clampedX), transform.position.y, transform.position.z);
	}

	private void ValidateLeft(Vector3 point)
	{
		float clampedX = Mathf.Clamp(point.x, Location.current.locationBorders.GetMinX(), Location.current.locationBorders.GetMaxX());
		transform.position = new Vector3(transform.position.x + (clampedX - point.x), transform.position.y, transform.position.z);
	}

	private void ValidateTop(Vector3 point)
	{
		float clampedZ = Mathf.Clamp(point.z, Location.current.locationBorders.GetMinZ(), Location.current.locationBorders.GetMaxZ());
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + (clampedZ - point.z));
	}

	private void ValidateBottom(Vector3 point)
	{
		float clampedZ = Mathf.Clamp(point.z, Location.current.locationBorders.GetMinZ(), Location.current.locationBorders.GetMaxZ());
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - (point.z - clampedZ));
	}
}
