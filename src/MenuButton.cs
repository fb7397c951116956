using UnityEngine;

/// <summary>
/// A menu button's own part: when the button's Animator enters its selected state,
/// UiSelectedListener sends OnButtonSelected here and the button plays its selection sound.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MenuButton : MonoBehaviour
{
    public void OnButtonSelected()
    {
        GetComponent<AudioSource>().Play();
    }
}
