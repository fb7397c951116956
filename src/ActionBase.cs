/*
 * Base step for ActionList: Execute starts it, IsFinished reports when the step is done.
 */
using UnityEngine;

[System.Serializable]
public abstract class ActionBase : MonoBehaviour {

	protected bool isFinished = true;

	public abstract void Execute();

	public bool IsFinished() 
	{
		return isFinished;
	}
}
