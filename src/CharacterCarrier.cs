/*
 * Lets a character pick up, carry and drop one Liftable. Lift marks the object lifted and starts
 * the lift animation; the object follows the carrier only after the animation's lift event reports
 * success. UpdateState, called each frame from outside, moves the carried object and drops it when
 * it stops being liftable.
 */
using UnityEngine;

public class CharacterCarrier : CharacterBase
{
	private Liftable currentLiftable;

	/// <summary>
	/// Set by the lift animation callback; until then the object is claimed but not moved.
	/// </summary>
	private bool liftStarted;

	/// <summary>
	/// False while the object is still easing in; true once it has come within 0.1 of the carry
	/// point.
	/// </summary>
	private bool snapEnabled;

	public Liftable CurrentLiftable => currentLiftable;

	/// <summary>
	/// Ignored while already carrying or when the target is not liftable or already lifted by
	/// someone.
	/// </summary>
	public void Lift(Liftable liftable)
	{
		if (currentLiftable == null && liftable.liftable && !liftable.lifted)
		{
			currentLiftable = liftable;
			currentLiftable.lifted = true;
			currentLiftable.ownerCarrier = this;
			liftStarted = false;
			animations.ShowLiftUp(OnLiftStarted);
			currentLiftable.ShowLifted();
		}
	}

	/// <summary>
	/// On false, from a reset by another action, liftStarted stays false and the object is held in
	/// place without following.
	/// </summary>
	private void OnLiftStarted(bool success)
	{
		if (success)
		{
			snapEnabled = false;
			liftStarted = true;
		}
	}

	public void Drop()
	{
		if (currentLiftable != null)
		{
			currentLiftable.lifted = false;
			animations.ShowLayDown();
			currentLiftable.ShowLayDown();
			currentLiftable.ownerCarrier = null;
			currentLiftable = null;
		}
	}

	/// <summary>
	/// Releases the object without resetting this carrier's Carrying animation.
	/// </summary>
	public void ForceDrop()
	{
		if (currentLiftable != null)
		{
			currentLiftable.lifted = false;
			currentLiftable.ownerCarrier = null;
			currentLiftable.ShowLayDown();
			currentLiftable = null;
		}
	}

	public void NonAnimatedDrop()
	{
		if (currentLiftable != null)
		{
			currentLiftable.lifted = false;
			animations.ShowLayDown();
			currentLiftable.ShowLayDown();
			currentLiftable.ownerCarrier = null;
			currentLiftable = null;
		}
	}

	public bool IsCarrying()
	{
		return currentLiftable != null;
	}

	/// <summary>
	/// Order matters: rotation is copied before the null check, and an object that became
	/// unliftable is dropped before any movement. Each frame the object moves 70% of the way to a
	/// point 0.1 ahead on z; from 1 unit away it is 0.3 off after one frame and 0.09 after two,
	/// which enables snapping.
	/// </summary>
	public void UpdateState()
	{
		if (currentLiftable != null && liftStarted)
		{
			currentLiftable.transform.rotation = transform.rotation;
		}
		if (currentLiftable == null)
		{
			return;
		}
		if (!currentLiftable.liftable)
		{
			Drop();
			return;
		}
		if (!liftStarted)
		{
			return;
		}
		Vector3 carryPoint = transform.position + new Vector3(0f, 0f, 0.1f);
		if (snapEnabled)
		{
			currentLiftable.transform.position = carryPoint;
		}
		currentLiftable.transform.position = Vector3.Lerp(currentLiftable.transform.position, carryPoint, 0.7f);
		if (Vector3.Distance(currentLiftable.transform.position, carryPoint) < 0.1f)
		{
			snapEnabled = true;
		}
	}
}
