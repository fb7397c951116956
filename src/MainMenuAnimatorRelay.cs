using UnityEngine;

/// <summary>
/// Sits beside the main menu's Animator, on a child of the MainMenuController: animation events
/// reach only the Animator's own object, so the intro's ActivateUi event is passed on from here.
/// </summary>
public class MainMenuAnimatorRelay : MonoBehaviour
{
	public void ActivateUi()
	{
		MainMenuController.instance.ActivateUi();
	}
}
