/*
 * Each late update, places this UI element over a world transform. The point is projected to
 * screen space by the episode's current camera, then converted into the parent rect's local space
 * through the UI camera and written as the anchored position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UiFollowWorldTransform : MonoBehaviour {

    public Transform toFollow;

    RectTransform _rTransform;
    RectTransform _parentTransform;

    public void Start()
    {
        _rTransform = GetComponent<RectTransform>();
        // The parent must carry a RectTransform, since anchoredPosition is set in its local space.
        _parentTransform = transform.parent.GetComponent<RectTransform>();
    }

    public void LateUpdate()
    {
        if (toFollow == null) return;
        if (Camera.main == null) return;
        // Camera.main is only checked for presence; the projection itself uses the episode's
        // current camera.
        if (EpisodeController.instance == null || UiController.instance == null) return;

        Vector3 screenPosition = EpisodeController.instance.cameras.currentCamera.cam.WorldToScreenPoint(toFollow.position);
        Vector2 localPosition;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_parentTransform, screenPosition, UiController.instance.uiCamera, out localPosition))
        {
            _rTransform.anchoredPosition = localPosition;

        }
    }
}
