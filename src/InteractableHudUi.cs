using UnityEngine;

/// <summary>
/// The icon of an InteractableObject, kept over its hud hook while shown.
/// </summary>
public class InteractableHudUi : UiFollowWorldTransformBase
{
    /// <summary>
    /// The object's icon (drawn by an Image in the scene's art, missing here).
    /// </summary>
    public Sprite icon;

    public void Awake()
    {
        Init();
    }

    public void LateUpdate()
    {
        UpdateWorldTransform();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
