// Stand-in for the Unity engine (UnityEngine.Shader): plain, headless; see README. Nothing is drawn.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        public bool isSupported => true;

        public static void SetGlobalFloat(string name, float value) { }
        public static void SetGlobalTexture(string name, Texture value) { }
    }
}
