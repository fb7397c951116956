// Stand-in for the Unity engine (UnityEngine.MeshRenderer): plain, headless; see README.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
