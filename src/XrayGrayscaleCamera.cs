/*
 * Passes every rendered frame through the base class material's shader.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class XrayGrayscaleCamera : ImageEffectBase
{
	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, material);
	}
}
