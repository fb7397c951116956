/*
 * Blurs the camera image with growing strength. While activated, Update ramps blurSpread up to
 * maxBlurSpread, and OnRenderImage downsamples to quarter size, then runs the set number of
 * four-tap blur passes, alternating between two temporary buffers. Start resets the spread and
 * disables the component where image effects or the shader are not supported.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SmoothBlur : MonoBehaviour
{
	/// <summary>
	/// The material is static, so every instance shares one; OnDisable of any instance destroys it,
	/// and the getter rebuilds it on next use.
	/// </summary>
	private static Material m_Material;

	public bool activated;

	public float blurSpread;

	public int iterations = 2;

	public float fadeInSpeed = 2f;

	public float maxBlurSpread = 3f;

	public Shader blurShader;

	protected Material material
	{
		get
		{
			if (m_Material == null)
			{
				m_Material = new Material(blurShader);
				m_Material.hideFlags = HideFlags.DontSave;
			}
			return m_Material;
		}
	}

	protected void OnDisable()
	{
		if ((bool)m_Material)
		{
			Object.DestroyImmediate(m_Material);
		}
	}

	private void Update()
	{
		if (activated && blurSpread <= maxBlurSpread)
		{
			// With fadeInSpeed 2 and a max of 3, the spread reaches full strength after 1.5
			// seconds; clearing activated only halts the ramp.
			blurSpread += fadeInSpeed * Time.deltaTime;
		}
		if (blurSpread >= maxBlurSpread)
		{
			blurSpread = maxBlurSpread;
		}
	}

	protected void Start()
	{
		blurSpread = 0f;
		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
		}
		else if (!blurShader || !material.shader.isSupported)
		{
			enabled = false;
		}
	}

	public void FourTapCone(RenderTexture source, RenderTexture dest, int iteration)
	{
		// The taps spread wider on each pass: spread 1 gives offsets 0.5, 1.5 and 2.5 for passes
		// 0, 1 and 2.
		float tapOffset = 0.5f + iteration * blurSpread;
		Graphics.BlitMultiTap(source, dest, material, new Vector2(-tapOffset, -tapOffset), new Vector2(-tapOffset, tapOffset), new Vector2(tapOffset, tapOffset), new Vector2(tapOffset, -tapOffset));
	}

	private void DownSample4x(RenderTexture source, RenderTexture dest)
	{
		float tapOffset = 1f;
		Graphics.BlitMultiTap(source, dest, material, new Vector2(-tapOffset, -tapOffset), new Vector2(-tapOffset, tapOffset), new Vector2(tapOffset, tapOffset), new Vector2(tapOffset, -tapOffset));
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// A near-zero spread copies the frame unchanged and skips the buffers.
		if (blurSpread <= 0.01f)
		{
			Graphics.Blit(source, destination);
			return;
		}
		RenderTexture bufferA = RenderTexture.GetTemporary(source.width / 4, source.height / 4, 0);
		RenderTexture bufferB = RenderTexture.GetTemporary(source.width / 4, source.height / 4, 0);
		DownSample4x(source, bufferA);
		bool latestInA = true;
		for (int i = 0; i < iterations; i++)
		{
			if (latestInA)
			{
				FourTapCone(bufferA, bufferB, i);
			}
			else
			{
				FourTapCone(bufferB, bufferA, i);
			}
			latestInA = !latestInA;
		}
		// latestInA flips after each pass, so it names the buffer that holds the latest result.
		// With 0 iterations, that is the downsampled bufferA.
		Graphics.Blit(latestInA ? bufferA : bufferB, destination);
		RenderTexture.ReleaseTemporary(bufferA);
		RenderTexture.ReleaseTemporary(bufferB);
	}
}
