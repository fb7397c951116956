/*
 * Sets a door's state. isFinished is never changed here, so it stays true.
 */
using UnityEngine;

[System.Serializable]
public class ChangeDoorStateAction : ActionBase {

	[SerializeField]
	public Door door;

	[SerializeField]
	public Door.DoorState newState;
	
	public override void Execute()
	{
		door.ChangeState(newState);
	}
}
