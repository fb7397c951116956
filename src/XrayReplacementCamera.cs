/*
 * While enabled, the camera draws only objects whose shaders carry an XRay tag, using the
 * xrayShader subshader with a matching tag value. Each frame is then blitted through the base
 * material with displacementMap set.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class XrayReplacementCamera : ImageEffectBase
{
	public Shader xrayShader;

	public Texture displacementMap;

	private void OnEnable()
	{
		if (xrayShader != null)
		{
			GetComponent<Camera>().SetReplacementShader(xrayShader, "XRay");
		}
	}

	private void OnDisable()
	{
		GetComponent<Camera>().ResetReplacementShader();
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		material.SetTexture("_DisplacementMap", displacementMap);
		Graphics.Blit(source, destination, material);
	}
}
