// Stand-in for the Unity engine (UnityEngine.Rendering.ShadowCastingMode): plain, headless; see README.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        ShadowsOnly = 3
    }
}
