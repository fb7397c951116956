/*
 * Renders this camera into a screen-sized texture with a 24-bit depth buffer, published as the
 * global _XRayMaskTexture; the size is fixed at Awake.
 */
using UnityEngine;

public class XrayMaskCamera : MonoBehaviour
{
	public Shader xrayMaskShader;

	private RenderTexture renderTexture;

	public void Awake()
	{
		renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
		Shader.SetGlobalTexture("_XRayMaskTexture", renderTexture);
		GetComponent<Camera>().targetTexture = renderTexture;
	}

	private void OnEnable()
	{
		if (xrayMaskShader != null)
		{
			// An empty tag makes every object render with the replacement shader.
			GetComponent<Camera>().SetReplacementShader(xrayMaskShader, string.Empty);
		}
	}

	private void OnDisable()
	{
		GetComponent<Camera>().ResetReplacementShader();
	}

	private void OnDestroy()
	{
		Destroy(renderTexture);
	}
}
