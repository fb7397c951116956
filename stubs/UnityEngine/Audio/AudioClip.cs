// Stand-in for the Unity engine (UnityEngine.AudioClip): plain, headless; see README.
// No sound data (missing art): a placeholder with a name and a length in seconds, loaded from a
// resource such as { "type": "AudioClip", "name": "menu_loop", "length": 60 } or made with Create.
// `length` is a field here (a read-only property in Unity) so that the resource loader can set it.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length;

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }
}
