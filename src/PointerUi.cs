using UnityEngine;

namespace share
{
    /// <summary>
    /// Marks a world target on the in-game screen. It shows while the target is active and goes
    /// away with the target.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class PointerUi : UiFollowWorldTransformBase
    {
        /// <summary>
        /// The pointer's icon (drawn by an Image in the scene's art, missing here).
        /// </summary>
        public Sprite icon;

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

            canvasGroup.alpha = toFollow.gameObject.activeInHierarchy ? 1.0f : 0.0f;
            UpdateWorldTransform();
        }
    }
}
