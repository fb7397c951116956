/*
 * Only writes a log line. isFinished keeps its initial true.
 */
using UnityEngine;

public class CompleteObjectiveKillAllSorters : ActionBase {

	public override void Execute()
	{
		Debug.Log("ALL SORTERS ARE KILLED");
	}
}
