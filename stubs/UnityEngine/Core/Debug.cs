// Stand-in for Unity: UnityEngine.Debug. Prints to the console (errors and exceptions to stderr) and raises
// Application.logMessageReceived; drawing calls do nothing.
using System;

namespace UnityEngine
{
    public class Debug
    {
        /// <summary>
        /// Fixed true in this stub; Unity returns false in a non-development player build.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void Log(object message, Object context) { Write(LogType.Log, message, context); }
        public static void LogFormat(LogType logType, LogOption logOptions, Object context, string format, params object[] args) { Write(logType, SafeFormat(format, args), context); }

        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }

        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, context); }

        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            if (exception == null) return;
            string text = exception.GetType().FullName + ": " + exception.Message;
            string trace = ScriptFrames(exception.StackTrace);
            string console = text + (trace.Length > 0 ? "\n" + trace : string.Empty);
            if (exception.InnerException != null) console += "\n ---> " + exception.InnerException;
            Application.RaiseLog(text, trace, LogType.Exception, console);
        }

        // the stack frames of the scripts, without the stand-in's reflection call frames below them
        static string ScriptFrames(string stackTrace)
        {
            if (string.IsNullOrEmpty(stackTrace)) return string.Empty;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (string line in stackTrace.Split('\n'))
            {
                string l = line.TrimEnd('\r');
                string t = l.TrimStart();
                if (t.StartsWith("at System.Reflection.") || t.StartsWith("at InvokeStub_") || t.StartsWith("at UnityEngine.Messages.")
                    || t.StartsWith("at UnityEngine.Coroutines.") || t.StartsWith("at UnityEngine.EngineRuntime.")) continue;
                if (sb.Length > 0) sb.Append('\n');
                sb.Append(l);
            }
            return sb.ToString();
        }


        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void ClearDeveloperConsole() { }

        static string SafeFormat(string format, object[] args)
        {
            try { return string.Format(format, args); }
            catch (FormatException) { return format; }
        }

        static void Write(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            // The stack trace passed on is always empty here. Unity, by default, hands
            // logMessageReceived the script stack of the Log call.
            Application.RaiseLog(text, string.Empty, type, null);
        }
    }

    public enum LogOption
    {
        None = 0,
        NoStacktrace = 1
    }
}
