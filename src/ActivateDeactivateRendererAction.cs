/*
 * Enables or disables a renderer. A null renderer leaves isFinished unchanged.
 */
using UnityEngine;

public class ActivateDeactivateRendererAction : ActionBase {

	[SerializeField]
	public Renderer render;

	[SerializeField]
	public bool newState;

	public override void Execute()
	{
		if (render != null) 
		{
			render.enabled = newState;
			isFinished = true;
		}
	}
}
