// Stand-in for UnityEngine.Debug / LogType (Unity engine logging): writes to the console and raises Application.logMessageReceived.
using System;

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

    public static class Debug
    {
        internal static void Write(LogType type, object message, Object context = null)
        {
            var text = message == null ? "Null" : message.ToString();
            var prefix = type == LogType.Log ? "" : "[" + type + "] ";
            var line = prefix + text;
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
                Console.Error.WriteLine(line);
            else
                Console.WriteLine(line);
            Application.RaiseLog(text, type);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message, context);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, context);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message, context);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception, context);

        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }

        // Drawing only shows in Unity's scene view: nothing to do here.
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        // Pauses Unity's editor; no editor here.
        public static void Break() { }
    }
}
