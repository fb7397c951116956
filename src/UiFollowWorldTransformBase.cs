/*
 * Provides the same world-to-UI following as a base class for subclasses to drive. Init must run
 * before UpdateWorldTransform, because the latter uses the rect fields that Init fills. Nothing
 * here calls either method.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UiFollowWorldTransformBase : MonoBehaviour {
    public Transform toFollow;

    RectTransform _rTransform;
    RectTransform _parentTransform;

    protected void Init()
    {
        _rTransform = GetComponent<RectTransform>();
        _parentTransform = transform.parent.GetComponent<RectTransform>();
    }

    protected void UpdateWorldTransform()
    {
        if (toFollow == null) return;
        if (Camera.main == null) return;
        if (EpisodeController.instance == null || UiController.instance == null) return;

        Vector3 screenPosition = EpisodeController.instance.cameras.currentCamera.cam.WorldToScreenPoint(toFollow.position);
        Vector2 localPosition;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_parentTransform, screenPosition, UiController.instance.uiCamera, out localPosition))
        {
            _rTransform.anchoredPosition = localPosition;
        }
    }
}
