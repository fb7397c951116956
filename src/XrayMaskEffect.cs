using System;
using UnityEngine;

[ExecuteInEditMode]
public class XrayMaskEffect : MonoBehaviour
{
	public Transform ScannerOrigin;

	public Material EffectMaterial;

	public float ScanDistance;

	private Camera _camera;

	/// <summary>
	/// Depth is required for the world-position reconstruction in RaycastCornerBlit.
	/// </summary>
	private void OnEnable()
	{
		_camera = GetComponent<Camera>();
		_camera.depthTextureMode = DepthTextureMode.Depth;
	}

	[ImageEffectOpaque]
	private void OnRenderImage(RenderTexture src, RenderTexture dst)
	{
		// ScannerOrigin must be assigned. This also runs in edit mode because of
		// ExecuteInEditMode.
		EffectMaterial.SetVector("_WorldSpaceScannerPos", ScannerOrigin.position);
		EffectMaterial.SetFloat("_ScanDistance", ScanDistance);
		RaycastCornerBlit(src, dst, EffectMaterial);
	}

	/// <summary>
	/// Same corner-ray quad as ShadowDanceCameraEffect: each corner carries a far-plane ray so the
	/// shader can rebuild world positions from depth.
	/// </summary>
	private void RaycastCornerBlit(RenderTexture source, RenderTexture dest, Material mat)
	{
		float farClipPlane = _camera.farClipPlane;
		float fieldOfView = _camera.fieldOfView;
		float aspect = _camera.aspect;
		float num = fieldOfView * 0.5f;
		Vector3 vector = base.transform.right * Mathf.Tan(num * ((float)Math.PI / 180f)) * aspect;
		Vector3 vector2 = base.transform.up * Mathf.Tan(num * ((float)Math.PI / 180f));
		Vector3 vector3 = base.transform.forward - vector + vector2;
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
		RenderTexture.active = dest;
		mat.SetTexture("_MainTex", source);
		GL.PushMatrix();
		GL.LoadOrtho();
		mat.SetPass(0);
		// Quads, drawn bottom-left, bottom-right, top-right, top-left, each paired with its
		// matching corner ray.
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
