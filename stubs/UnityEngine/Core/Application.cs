// Stand-in for the Unity engine (UnityEngine.Application, Screen, Resolution, SystemInfo, Input):
// plain, headless; see README.
using StandIn;

namespace UnityEngine
{
    public class Application
    {
        public static bool isPlaying => true;
        public static string persistentDataPath => Engine.dataPath;
        public static string dataPath => Engine.dataPath;

        /// <summary>Records the request (StandIn.Engine.quitRequested); the host stops its loop.</summary>
        public static void Quit() { Engine.quitRequested = true; }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }

        public override string ToString() => width + " x " + height;
    }

    public sealed class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static Resolution[] resolutions => new[] {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1920, height = 1080 }
        };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public sealed class SystemInfo
    {
        /// <summary>Headless: no image effects.</summary>
        public static bool supportsImageEffects => false;
    }

    public sealed class Input
    {
        /// <summary>True in the frame after StandIn.Engine.keysDown got the key.</summary>
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }
}
