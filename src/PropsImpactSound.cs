/*
 * Plays a fully 3D impact clip from an added AudioSource whenever the object hits anything with
 * nonzero relative speed.
 */
using UnityEngine;

public class PropsImpactSound: MonoBehaviour
{
	public float maxRadius = 15;
	
	public AudioClip soundEffect;
	
	AudioSource audioSource;

	public void Awake() {
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.spatialBlend = 1;
        audioSource.dopplerLevel = 0;
		// maxRadius is read only here, so later changes do not affect the source.
		audioSource.maxDistance = maxRadius;
		audioSource.clip = soundEffect;
	}
	
	void OnCollisionEnter(Collision hit)
	{
		if (hit.relativeVelocity.magnitude > 0)
		{
			// Play the impact sound, and change the pitch for variation
			audioSource.pitch = 0.5f + Random.value;
			// Random.value is 0 to 1, so the pitch falls between 0.5 and 1.5.
			audioSource.Play();
		}
	}
}
