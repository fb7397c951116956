/*
 * Places a "DialogPanelHook" child 4.4 units above the character as the anchor for its dialog
 * panel.
 */
using UnityEngine;

public class CharacterDialogs : CharacterBase
{
	public DialogCharacter dialogCharacter;

	public Transform dialogPanelHook;

	public override void Init()
	{
		base.Init();
		gameObject.FindOrCreateChildTransform("DialogPanelHook", ref dialogPanelHook, new Vector3(0f, 4.4f, 0f));
	}
}
