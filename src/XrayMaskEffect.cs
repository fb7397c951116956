/*
 * Edit-mode image effect that sends the scanner Transform's position and the scan distance to
 * EffectMaterial, then draws the frame as a quad whose corners carry world-space rays out to the
 * far plane, interpolated across the screen for the material. ScannerOrigin must be assigned,
 * because its position is read every frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class XrayMaskEffect : MonoBehaviour
{
	public Transform ScannerOrigin;

	public Material EffectMaterial;

	public float ScanDistance;

	private Camera _camera;

	private void OnEnable()
	{
		_camera = GetComponent<Camera>();
		// Turns on the depth texture for this camera so shaders can sample scene depth.
		_camera.depthTextureMode = DepthTextureMode.Depth;
	}

	[ImageEffectOpaque]
	private void OnRenderImage(RenderTexture src, RenderTexture dst)
	{
		EffectMaterial.SetVector("_WorldSpaceScannerPos", ScannerOrigin.position);
		EffectMaterial.SetFloat("_ScanDistance", ScanDistance);
		RaycastCornerBlit(src, dst, EffectMaterial);
	}

	private void RaycastCornerBlit(RenderTexture source, RenderTexture dest, Material mat)
	{
		float farClipPlane = _camera.farClipPlane;
		float fieldOfView = _camera.fieldOfView;
		float aspect = _camera.aspect;
		float halfFieldOfView = fieldOfView * 0.5f;
		Vector3 toRight = transform.right * Mathf.Tan(halfFieldOfView * Mathf.Deg2Rad) * aspect;
		Vector3 toTop = transform.up * Mathf.Tan(halfFieldOfView * Mathf.Deg2Rad);
		Vector3 topLeft = transform.forward - toRight + toTop;
		// One length fits all four corners because the frustum is symmetric; it is the unit corner
		// vector's magnitude times farClipPlane.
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
		// Draws straight into dest with an orthographic 0 to 1 projection, which PopMatrix
		// restores afterwards.
		RenderTexture.active = dest;
		mat.SetTexture("_MainTex", source);
		GL.PushMatrix();
		GL.LoadOrtho();
		mat.SetPass(0);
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
