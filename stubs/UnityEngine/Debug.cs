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
        /// <summary>
        /// The context argument is dropped here, while Unity keeps it with the console entry so
        /// that selecting the message highlights that object.
        /// </summary>
        internal static void Write(LogType type, object message, Object context = null)
        {
            var text = message == null ? "Null" : message.ToString();
            var prefix = type == LogType.Log ? "" : "[" + type + "] ";
            var line = prefix + text;
            if (type == LogType.Error || type == LogType.Exception)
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

        // Pauses Unity's editor; no editor here.
        public static void Break() { }
    }
}
