/*
 * Drives a car in and out of a TransportQueue. Enter places the car at the entrance, waits for a
 * free slot and slides it along x. When it arrives, OnEntered spawns the passengers. Leave waits
 * until the queue lets the car go, then slides it from the slot toward the exit, refreshing the
 * obstacle graph each frame. The damage trigger is active only while the car moves. An explosion
 * stops all motion, frees the slot and swaps the car obstacle for the dynamic grid obstacle.
 */
using System.Collections;
using UnityEngine;

[RequireComponent (typeof (DynamicGridObstacle))]
[RequireComponent (typeof (DamageTrigger))]
[RequireComponent (typeof (CarObstacle))]

public class CarTransport : TransportBase
{
	public float enterTime;
	public AnimationCurve enterCurve;

	public float leaveTime;
	public AnimationCurve leaveCurve;

	TransportQueue transportQueue;
	TransportQueue.ParkingSlot parkingSlot;
	bool entered;

	DamageTrigger damageTrigger;
	CarObstacle obstacle;
	DynamicGridObstacle dynamicObstacle;

	public void Awake ()
	{
		var explodable = GetComponent<Explodable> ();
		if (explodable != null)
		{
			explodable.onExplode += OnExplode;
		}

		damageTrigger = GetComponentInChildren<DamageTrigger> ();
		obstacle = GetComponent<CarObstacle> ();
		// The car obstacle is used while the car is whole; OnExplode switches to the dynamic
		// obstacle.
		obstacle.enabled = true;
		dynamicObstacle = GetComponent<DynamicGridObstacle> ();
		dynamicObstacle.enabled = false;
	}

	public void OnExplode ()
	{
		StopAllCoroutines ();
		isDestroyed = true;
		// OnLeft fires onTransportLeft, which includes TransportBase.RemoveFromScene. Because
		// isDestroyed is already set, only this component is destroyed and the wreck stays in the
		// scene.
		OnLeft ();
		if (parkingSlot != null)
		{
			parkingSlot.transport = null;
		}
		damageTrigger.Deactivate ();
		obstacle.enabled = false;
		dynamicObstacle.enabled = true;
	}

	public override void Enter (TransportQueue transportQueue)
	{
		this.transportQueue = transportQueue;
		transform.position = transportQueue.entrance.position;

		StartCoroutine (EnterCor ());
	}

	public IEnumerator EnterCor ()
	{
		damageTrigger.Activate ();

		// GetFreeParkingSlot returns null while no slot can be reached, so the car polls once per
		// frame until one opens.
		parkingSlot = transportQueue.GetFreeParkingSlot ();
		while (parkingSlot == null)
		{
			yield return null;
			parkingSlot = transportQueue.GetFreeParkingSlot ();
		}

		parkingSlot.transport = this;
		transform.LookAt (parkingSlot.position.position);

		var time = Time.time;
		while (Time.time - time < enterTime)
		{
			// x runs from 0 to 1 over enterTime. With enterTime 2 and 1 second elapsed, the curve
			// is evaluated at 0.5. Only x moves, while y and z stay those of the entrance.
			var x = (Time.time - time) / enterTime;
			var xPercent = enterCurve.Evaluate (x);
			var xpos = (parkingSlot.position.position.x - transportQueue.entrance.position.x) * xPercent;
			transform.position = transportQueue.entrance.position + new Vector3 (xpos, 0, 0);
			yield return null;
		}

		damageTrigger.Deactivate ();
		entered = true;
		obstacle.UpdateGraph ();
		OnEntered ();
	}

	public override void Leave ()
	{
		// A Leave call made before the car has arrived is ignored, not queued.
		if (!entered)
		{
			return;
		}
		StartCoroutine (LeaveCor ());
	}

	public IEnumerator LeaveCor ()
	{
		// IsCanLeave is true only when this car holds the occupied slot nearest the end of the
		// slot list.
		while (!transportQueue.IsCanLeave (this))
		{
			yield return null;
		}

		damageTrigger.Activate ();

		var time = Time.time;
		while (Time.time - time < leaveTime)
		{
			var x = (Time.time - time) / leaveTime;
			var xPercent = leaveCurve.Evaluate (x);
			var xpos = (transportQueue.exit.position.x - parkingSlot.position.position.x) * xPercent;
			transform.position = parkingSlot.position.position + new Vector3 (xpos, 0, 0);
			obstacle.UpdateGraph ();
			yield return null;
		}

		// The slot is released only after the drive-out, so cars behind it stay blocked until
		// then.
		parkingSlot.transport = null;
		entered = false;
		OnLeft ();
	}
}
