/*
 * Receives the character clip's animation events on the Animator object and forwards each of them
 * to the parent CharacterAnimations, which fires its pending callback with success.
 */
using UnityEngine;

public class CharacterAnimatorRelay : MonoBehaviour
{
	private CharacterAnimations anim;

	private void Awake()
	{
		anim = transform.GetComponentInParent<CharacterAnimations>();
	}

	public void OnAttackHit()
	{
		anim.ProcessAnimationEvent();
	}

	public void OnLiftStart()
	{
		anim.ProcessAnimationEvent();
	}

	public void OnShortcut()
	{
		anim.ProcessAnimationEvent();
	}
}
