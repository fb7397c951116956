/*
 * Adds a Kino.Ramp to the game camera and animates it as a sweeping two-colour overlay while the
 * effect is enabled.
 */
using UnityEngine;

public class PolicePresenseCameraEffect : CameraEffect {

	public Shader shader;
	Kino.Ramp ramp;

	public float speed = 100f;
	public float intensity = 0.3f;
	public Color color1 = Color.blue;
	public Color color2 = Color.red;

	public override void Init(GameCamera gameCamera) {
		base.Init(gameCamera);

		ramp = gameCamera.cam.gameObject.AddComponent<Kino.Ramp>();
		ramp.color1 = color1;
		ramp.color2 = color2;
		ramp.angle = 0;
		ramp.opacity = 0;
		ramp.blendMode = Kino.Ramp.BlendMode.HardLight;
		ramp._shader = shader;
	}

	protected override void OnUpdate(){
		// Opacity moves 30% of the remaining way each frame, so fade speed depends on frame rate.
		ramp.opacity = Mathf.Lerp(ramp.opacity, isEnabled ? intensity : 0f, 0.3f);

		if(isEnabled) {
			// PingPong over 0..40, minus 20, swings the angle between -20 and 20.
			ramp.angle = Mathf.PingPong(Time.time * speed, 40) - 20;
		}
	}
}
