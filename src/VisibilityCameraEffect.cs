/*
 * Ramps a linear value toward 1 while the effect is enabled and toward 0 otherwise, shapes it with
 * appearCurve and publishes it as the global _GlobalXrayVisibility shader value.
 */
using UnityEngine;
using UnityStandardAssets.CinematicEffects;

public class VisibilityCameraEffect : CameraEffect
{
	public AnimationCurve appearCurve;

	public float vignettePower = 1f;

	public float appearSpeed = 0.1f;

	public float disappearSpeed = 0.3f;

	private LensAberrations lensAbberation;

	private float initialVignetteIntensity;

	private float initialBloomIntensity;

	[Range(0f, 1f)]
	public float power;

	private float linearPower;

	public override void Init(GameCamera gameCamera)
	{
		base.Init(gameCamera);
		power = 0f;
		linearPower = 0f;
	}

	protected override void OnUpdate()
	{
		if (isEnabled)
		{
			// At appearSpeed 0.1 the ramp takes 10 seconds to reach 1; disappearSpeed 0.3 empties
			// it in about 3.3 seconds.
			linearPower += appearSpeed * Time.deltaTime;
		}
		else
		{
			linearPower -= disappearSpeed * Time.deltaTime;
		}
		linearPower = Mathf.Clamp01(linearPower);
		power = appearCurve.Evaluate(linearPower);
		Shader.SetGlobalFloat("_GlobalXrayVisibility", power);
	}
}
