/*
 * Full-screen image effect that passes the scanner origin, the scan distances and the blood-screen
 * power to EffectMaterial, then draws the frame as one quad whose corners carry world-space rays
 * to the camera's far plane. OnEnable turns on the depth texture for this camera.
 * ImageEffectOpaque makes the pass run after opaque geometry and before transparent objects.
 */
using UnityEngine;

public class ShadowDanceCameraEffect : MonoBehaviour
{
	public Vector3 ScannerOrigin;

	public Material EffectMaterial;

	public float ScanDistance;

	public float MaxScanDistance;

	public float bloodScreenPower;

	private Camera _camera;

	private void OnEnable()
	{
		_camera = GetComponent<Camera>();
		_camera.depthTextureMode = DepthTextureMode.Depth;
	}

	[ImageEffectOpaque]
	private void OnRenderImage(RenderTexture src, RenderTexture dst)
	{
		EffectMaterial.SetVector("_WorldSpaceScannerPos", ScannerOrigin);
		EffectMaterial.SetFloat("_ScanDistance", ScanDistance);
		EffectMaterial.SetFloat("_MaxScanDistance", MaxScanDistance);
		EffectMaterial.SetFloat("_BloodScreenPower", bloodScreenPower);
		RaycastCornerBlit(src, dst, EffectMaterial);
	}

	private void RaycastCornerBlit(RenderTexture source, RenderTexture dest, Material mat)
	{
		float farClipPlane = _camera.farClipPlane;
		float fieldOfView = _camera.fieldOfView;
		float aspect = _camera.aspect;
		float halfFieldOfView = fieldOfView * 0.5f;
		// Corner directions are built at unit distance along forward: tan of half the vertical FOV
		// gives the half height, and aspect scales it to the half width.
		Vector3 toRight = transform.right * Mathf.Tan(halfFieldOfView * Mathf.Deg2Rad) * aspect;
		Vector3 toTop = transform.up * Mathf.Tan(halfFieldOfView * Mathf.Deg2Rad);
		Vector3 topLeft = transform.forward - toRight + toTop;
		// The four corners are symmetric, so one length serves them all: FOV 60 and aspect 1 give
		// a corner vector of about 1.29 units, so a far plane of 100 yields 129.
		float cornerRayLength = topLeft.magnitude * farClipPlane;
		topLeft.Normalize();
		topLeft *= cornerRayLength;
		Vector3 topRight = transform.forward + toRight + toTop;
		topRight.Normalize();
		topRight *= cornerRayLength;
		Vector3 bottomRight = transform.forward + toRight - toTop;
		bottomRight.Normalize();
		bottomRight *= cornerRayLength;
		Vector3 bottomLeft = transform.forward - toRight - toTop;
		bottomLeft.Normalize();
		bottomLeft *= cornerRayLength;
		RenderTexture.active = dest;
		mat.SetTexture("_MainTex", source);
		GL.PushMatrix();
		GL.LoadOrtho();
		mat.SetPass(0);
		// The vertex order bottom-left, bottom-right, top-right, top-left must
		// match the corner rays passed alongside.
		GL.Begin(GL.QUADS);
		GL.MultiTexCoord2(0, 0f, 0f);
		GL.MultiTexCoord(1, bottomLeft);
		GL.Vertex3(0f, 0f, 0f);
		GL.MultiTexCoord2(0, 1f, 0f);
		GL.MultiTexCoord(1, bottomRight);
		GL.Vertex3(1f, 0f, 0f);
		GL.MultiTexCoord2(0, 1f, 1f);
		GL.MultiTexCoord(1, topRight);
		GL.Vertex3(1f, 1f, 0f);
		GL.MultiTexCoord2(0, 0f, 1f);
		GL.MultiTexCoord(1, topLeft);
		GL.Vertex3(0f, 1f, 0f);
		GL.End();
		GL.PopMatrix();
	}
}
