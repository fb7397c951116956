/*
 * When something on one of the chosen layers hits this object, it broadcasts a game sound with
 * radius soundForce to GameSoundManager listeners and plays a random clip from sounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnCollisionGameSoundEmmiter : MonoBehaviour
{
	public LayerMask layers;
	public List<AudioClip> sounds;
	public AudioSource audioSource;
	public float soundForce = 100f;

	public void OnCollisionEnter (Collision col)
	{
		// Layer n corresponds to bit n of the mask. A collider on layer 8 passes if the mask
		// contains 1 << 8 = 256.
		if ((layers.value & (1 << col.collider.gameObject.layer)) > 0)
		{
			GameSoundManager.instance.ProduceSound (gameObject, soundForce);
			MakeSound ();
		}
	}

	public void OnDrawGizmosSelected ()
	{
		Gizmos.color = Color.yellow;
		// The gizmo sphere has the same radius that ProduceSound uses to reach listeners.
		Gizmos.DrawWireSphere (transform.position, soundForce);
	}

	void MakeSound ()
	{
		if (sounds.Count > 0)
		{
			audioSource.clip = sounds [Random.Range (0, sounds.Count)];
			audioSource.Play ();
		}
	}
}
