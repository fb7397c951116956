// Stand-in for Unity Standard Assets (UnityStandardAssets.ImageEffects.DepthOfField): the focus
// target is only stored; nothing is rendered headless.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfField : MonoBehaviour
    {
        public Transform focalTransform;
    }
}
