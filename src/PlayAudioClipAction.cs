/*
 * Plays an AudioSource. A null source leaves isFinished unchanged.
 */
using UnityEngine;

[System.Serializable]
public class PlayAudioClipAction : ActionBase {

	[SerializeField]
	public AudioSource clip;

	public override void Execute()
	{
		if (clip != null) 
		{
			clip.Play();
			isFinished = true;
		}
	}
}
