using System.Collections.Generic;
using Rewired;
using UnityEngine;

/// <summary>
/// A screen under UiController. Show and Hide play the screen's Animator: its "Shown" state calls
/// OnShown (UiShownListener) and its "Hidden" state calls OnHidden (UiHiddenListener), which turns
/// the screen off.
/// </summary>
public abstract class BaseUi : MonoBehaviour
{
    public string identifier;

    /// <summary>
    /// Control prompts: those for the keyboard show while player 0 has no joystick, the others while
    /// it has one.
    /// </summary>
    public List<GameObject> keyboardPrompts = new List<GameObject>();
    public List<GameObject> joystickPrompts = new List<GameObject>();

    /// <summary>
    /// Called by UiController.Init for each of its screens, also for those still inactive, whose
    /// Awake has not run.
    /// </summary>
    public virtual void Init()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);

        Animator anim = GetComponent<Animator>();
        // A hide still pending from this frame would turn the screen off again.
        anim.ResetTrigger("Hide");
        anim.SetTrigger("Show");
    }

    public void Hide()
    {
        Animator anim = GetComponent<Animator>();
        anim.ResetTrigger("Show");
        anim.SetTrigger("Hide");
    }

    /// <summary>
    /// The screen has come in; a plain screen has nothing left to do.
    /// </summary>
    public void OnShown()
    {
    }

    /// <summary>
    /// The screen has gone out, so it is turned off until the next Show.
    /// </summary>
    public void OnHidden()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Back does nothing unless the screen says otherwise.
    /// </summary>
    public virtual void OnBackPressed()
    {
    }

    public void UpdateControllerPrompt()
    {
        bool joystick = ReInput.players.GetPlayer(0).controllers.joystickCount > 0;

        foreach (GameObject prompt in keyboardPrompts)
        {
            prompt.SetActive(!joystick);
        }

        foreach (GameObject prompt in joystickPrompts)
        {
            prompt.SetActive(joystick);
        }
    }
}
