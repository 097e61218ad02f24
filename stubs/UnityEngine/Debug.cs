// Stand-in for the Unity engine's Debug: one line to standard output per message (the Unity engine is not available here).
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(LogType type, string prefix, string message, string stackTrace)
        {
            string line = prefix + (message ?? "null").Replace("\r", "").Replace("\n", "\\n");
            Console.Out.WriteLine(line);
            Console.Out.Flush();
            Application.RaiseLog(message, stackTrace ?? "", type);
        }

        static string Str(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, "", Str(message), null); }

        public static void LogWarning(object message) { Write(LogType.Warning, "Warning: ", Str(message), null); }

        public static void LogError(object message) { Write(LogType.Error, "Error: ", Str(message), null); }

        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            string where = "";
            if (exception.StackTrace != null)
            {
                string first = exception.StackTrace.Split('\n')[0].Trim();
                where = " (" + first + ")";
            }
            Write(LogType.Exception, "Exception: ", exception.GetType().Name + ": " + exception.Message + where, exception.StackTrace);
        }
    }
}
