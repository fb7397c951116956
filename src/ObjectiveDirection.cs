using UnityEngine;

/// <summary>
/// Marks an objective's target on the in-game screen while the objective is active (ObjectiveBase
/// sets activated). It goes away with the target.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class ObjectiveDirection : UiFollowWorldTransformBase
{
    public bool activated;

    private CanvasGroup canvasGroup;

    public void Awake()
    {
        Init();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void LateUpdate()
    {
        if (toFollow == null)
        {
            Destroy(gameObject);
            return;
        }

        canvasGroup.alpha = activated ? 1.0f : 0.0f;
        if (activated)
        {
            UpdateWorldTransform();
        }
    }
}
