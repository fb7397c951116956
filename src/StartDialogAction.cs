/*
 * Plays a dialog and keeps the list waiting until the dialog calls Finish back. With no dialog it
 * finishes at once.
 */
using UnityEngine;

[System.Serializable]
public class StartDialogAction : ActionBase {

	[SerializeField]
	public Dialog dialog;

	public override void Execute()
	{
		if (dialog != null) 
		{
			isFinished = false;	
			dialog.Play(Finish);
		}
		else 
		{
			isFinished = true;	
		}
	}

	public void Finish() 
	{
		isFinished = true;
	}
}
