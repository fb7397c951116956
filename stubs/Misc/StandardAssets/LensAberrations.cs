// Stand-in for Unity Standard Assets (UnityStandardAssets.CinematicEffects.LensAberrations): an
// image effect; nothing is rendered headless.
using UnityEngine;

namespace UnityStandardAssets.CinematicEffects
{
    public class LensAberrations : MonoBehaviour
    {
    }
}
