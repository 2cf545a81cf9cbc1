// Stand-in for UnityEngine's Debug (log lines to standard error; nothing is drawn).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true)
        {
        }

        static void Write(string prefix, object message)
        {
            Console.Error.WriteLine(prefix + (message ?? "Null"));
        }
    }
}
