/*
 * Plays the optional audio source and always reports a game sound of soundForce from this object.
 */
using UnityEngine;

public class GameSoundInteractableReaction : InteractableReaction {

	public AudioSource audioSource;
    public float soundForce;
	public override void React()
	{
		if(audioSource != null){
			audioSource.Play();
		}
        GameSoundManager.instance.ProduceSound(gameObject, soundForce);
	}
}
