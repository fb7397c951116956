/*
 * Calls the named method on a GameObject through SendMessage. With no object or an empty name,
 * isFinished is left unchanged.
 */
using UnityEngine;

[System.Serializable]
public class SendMessageAction : ActionBase {

	[SerializeField]
	public GameObject activatedGameObject;

	[SerializeField]
	public string methodToCall;

	public override void Execute()
	{
		if (activatedGameObject != null && methodToCall != string.Empty) 
		{
			activatedGameObject.SendMessage (methodToCall);
			isFinished = true;
		}
	}
}
