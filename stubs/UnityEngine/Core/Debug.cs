// Stands in for UnityEngine.Debug: logs to stdout, errors with an ERROR prefix.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Exceptions print through LogError as ERROR followed by their ToString, instead of going to
    /// Unity's console.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogError(object message) => Console.WriteLine("ERROR " + (message?.ToString() ?? "Null"));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => LogError(exception);
    }
}
