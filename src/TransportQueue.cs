/*
 * Manages a line of parking slots between an entrance and an exit. A new arrival takes the free
 * slot furthest down the list that can be reached without passing an occupied slot. A transport
 * may leave only from the occupied slot nearest the end of the list. Init must run first to build
 * the reversed list that IsCanLeave uses.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransportQueue : MonoBehaviour
{
	[System.Serializable]
	public class ParkingSlot
	{
		public Transform position;
		[ReadOnly]public TransportBase transport;

		public bool IsFree ()
		{
			return transport == null;
		}
	}

	public Transform entrance;
	public Transform exit;

	public List<ParkingSlot> parkingSlots = new List<ParkingSlot> ();
	List<ParkingSlot> parkingSlotsReveresed = new List<ParkingSlot> ();

	public void Init ()
	{
		parkingSlotsReveresed = new List<ParkingSlot>(parkingSlots);
		parkingSlotsReveresed.Reverse();
	}

	public ParkingSlot GetFreeParkingSlot ()
	{
		ParkingSlot freeSlot = null;

		// The scan stops at the first occupied slot. For slots [free, free, taken, free] it
		// returns slot 1, and if slot 0 is taken it returns null.
		foreach (var slot in parkingSlots)
		{
			if (slot.IsFree ())
			{
				freeSlot = slot;
			}
			else
			{
				break;
			}
		}

		return freeSlot;
	}

	public bool IsCanLeave (TransportBase transport)
	{
		// Free slots at the end are skipped. For slots [A, B, free] only B may leave, and if every
		// slot is free the result is false.
		foreach (var slot in parkingSlotsReveresed)
		{
			if (slot.IsFree ())
			{
				continue;
			}
			return slot.transport == transport;
		}

		return false;
	}
}
