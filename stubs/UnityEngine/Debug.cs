// Stand-in for the Unity engine's Debug: one line to standard output per message (the Unity engine is not available here).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, string message)
        {
            // Unity keeps line breaks and full stack traces; here each message becomes one line,
            // and exceptions show one frame.
            string line = prefix + (message ?? "null").Replace("\r", "").Replace("\n", "\\n");
            Console.Out.WriteLine(line);
            Console.Out.Flush();
        }

        static string Str(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write("", Str(message)); }

        public static void LogWarning(object message) { Write("Warning: ", Str(message)); }

        public static void LogError(object message) { Write("Error: ", Str(message)); }

        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            string where = "";
            if (exception.StackTrace != null)
            {
                string first = exception.StackTrace.Split('\n')[0].Trim();
                where = " (" + first + ")";
            }
            Write("Exception: ", exception.GetType().Name + ": " + exception.Message + where);
        }
    }
}
