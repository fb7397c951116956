/*
 * Jitters a camera's local position around the position it had at Start, with an offset radius
 * equal to the current intensity.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Camera actualCamera;

	float _intensity;
	Transform _cameraTransform;
	Vector3 _startPosition;

    void Start()
    {
        _intensity = 0f;
        _cameraTransform = actualCamera.transform;
        _startPosition = _cameraTransform.localPosition;
    }

    void Update()
    {
        if (_intensity > 0f)
        {
            _cameraTransform.localPosition = _startPosition + Random.insideUnitSphere * _intensity;
            // Intensity drops by one per frame, so the shake length is counted in frames:
            // intensity 3 gives offsets of radius 3, 2 and 1, then Stop resets the camera.
            _intensity--;
        }
        else
        {
            // Runs on every idle frame, pinning the camera to its start position.
            Stop();
        }
    }

    /// <summary>
    /// Shakes the camera.
    /// </summary>
    /// <param name="intensity">Intensity.</param>
    public void Shake(float intensity)
    {
        Stop();
        _intensity = intensity;
    }

    /// <summary>
    /// Adds the shake intensity.
    /// </summary>
    /// <param name="intensity">Intensity.</param>
    public void AddShake(float intensity)
    {
        // Only raises the current intensity, never lowers it, and unlike Shake it does not snap
        // the camera back first.
        if (_intensity < intensity)
        {
            _intensity = intensity;
        }
    }

    /// <summary>
    /// Stops the shaking.
    /// </summary>
    public void Stop()
    {
        _intensity = 0f;
        _cameraTransform.localPosition = _startPosition;
    }
}
