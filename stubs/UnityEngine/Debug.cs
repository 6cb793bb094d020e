// Stand-in for the Unity engine: Debug (logs go to the console, drawing does nothing).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
