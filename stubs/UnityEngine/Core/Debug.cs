// Stand-in for the Unity engine (UnityEngine.Debug, LogType): prints one line per message to stdout
// and raises StandIn.Engine.onLog. Drawing is a no-op.
using System;
using StandIn;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public class Debug
    {
        public static void Log(object message) => Engine.Write(LogType.Log, message);
        public static void LogWarning(object message) => Engine.Write(LogType.Warning, message);
        public static void LogError(object message) => Engine.Write(LogType.Error, message);
        public static void LogException(Exception exception) => Engine.Write(LogType.Exception, exception);

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
