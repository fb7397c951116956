using UnityEngine;

[System.Serializable]
public class MovePlayerAction : ActionBase {
	
	[SerializeField]
	public MovementPoint movementPoint;

	[SerializeField]
	public bool waitForEnd = true;

	public override void Execute()
	{
		if (movementPoint == null) 
		{
			isFinished = true;
			return;
		}
		
		WaitOrFinish();
	}

	private void WaitOrFinish() 
	{
		if (waitForEnd == true) 
		{
			// Waiting leaves the action unfinished; nothing here sets it back to true.
			isFinished = false;
		}
		else 
		{
			isFinished = true;
		}
	}
}
