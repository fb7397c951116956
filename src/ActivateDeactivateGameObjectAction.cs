/*
 * Sets a GameObject active or inactive. A null target leaves isFinished unchanged, and it starts
 * as true.
 */
using UnityEngine;

public class ActivateDeactivateGameObjectAction : ActionBase {
    [DrawInNodeEditor("Game Object")]
	public GameObject go;

    [DrawInNodeEditor("New State")]
	public bool newState;

	public override void Execute () 
	{
		if (go != null) 
		{
			go.SetActive(newState);
			isFinished = true;
		}
	}
}
