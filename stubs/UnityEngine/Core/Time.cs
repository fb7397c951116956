// Stand-in for the Unity engine (UnityEngine.Time): a deterministic clock advanced by StandIn.Engine.Step.
namespace UnityEngine
{
    public class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>Unscaled seconds since start; advances once per frame only.</summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
