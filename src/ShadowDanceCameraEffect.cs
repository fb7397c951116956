using System;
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
		// The scan shader samples the depth texture, so the camera has to be told to produce it.
		_camera.depthTextureMode = DepthTextureMode.Depth;
	}

	[ImageEffectOpaque]
	private void OnRenderImage(RenderTexture src, RenderTexture dst)
	{
		// Shader property names must match the ones EffectMaterial declares, or the values are
		// silently ignored.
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
		float num = fieldOfView * 0.5f;
		// Half the field of view in radians, scaled by aspect, gives the horizontal offset of the
		// frustum edge at unit distance in front of the camera.
		Vector3 vector = base.transform.right * Mathf.Tan(num * ((float)Math.PI / 180f)) * aspect;
		Vector3 vector2 = base.transform.up * Mathf.Tan(num * ((float)Math.PI / 180f));
		// Top-left corner ray. All four corners are rescaled to this one's length, which is valid
		// because the frustum is symmetric, so every corner ray has the same length.
		Vector3 vector3 = base.transform.forward - vector + vector2;
		// Length of the corner ray at the far plane: the unit-depth corner length times
		// farClipPlane. For example, a corner length of 1.2 with a far plane of 100 gives 120.
		float num2 = vector3.magnitude * farClipPlane;
		vector3.Normalize();
		vector3 *= num2;
		Vector3 vector4 = base.transform.forward + vector + vector2;
		vector4.Normalize();
		vector4 *= num2;
		Vector3 vector5 = base.transform.forward + vector - vector2;
		vector5.Normalize();
		vector5 *= num2;
		Vector3 vector6 = base.transform.forward - vector - vector2;
		vector6.Normalize();
		vector6 *= num2;
		// Drawing a full-screen quad by hand, rather than calling Blit, lets each corner carry its
		// world-space ray in texcoord 1. The shader interpolates these rays and combines them with
		// depth to rebuild world positions.
		RenderTexture.active = dest;
		mat.SetTexture("_MainTex", source);
		GL.PushMatrix();
		GL.LoadOrtho();
		mat.SetPass(0);
		// Mode 7 is quads. The vertex order bottom-left, bottom-right, top-right, top-left must
		// match the corner rays passed alongside.
		GL.Begin(7);
		GL.MultiTexCoord2(0, 0f, 0f);
		GL.MultiTexCoord(1, vector6);
		GL.Vertex3(0f, 0f, 0f);
		GL.MultiTexCoord2(0, 1f, 0f);
		GL.MultiTexCoord(1, vector5);
		GL.Vertex3(1f, 0f, 0f);
		GL.MultiTexCoord2(0, 1f, 1f);
		GL.MultiTexCoord(1, vector4);
		GL.Vertex3(1f, 1f, 0f);
		GL.MultiTexCoord2(0, 0f, 1f);
		GL.MultiTexCoord(1, vector3);
		GL.Vertex3(0f, 1f, 0f);
		GL.End();
		GL.PopMatrix();
	}
}
