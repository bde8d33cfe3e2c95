// Stand-in for Unity: UnityEngine.Application. persistentDataPath is a real folder ($PROGRAM_DATA, else
// ~/.local/share/Program/persistent); Quit sets EngineHost.QuitRequested; OpenURL only logs; log events are raised for real.
using System;
using System.IO;

namespace UnityEngine
{
    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();

        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        public static event LowMemoryCallback lowMemory;

        static readonly object s_LogLock = new object();
        [ThreadStatic] static bool s_InLog;
        static string s_PersistentDataPath;

        /// <summary>
        /// Fixed true in this stub; in Unity it is false in the Editor outside Play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Fixed false in this stub, while Unity returns true when running inside the Editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; internal set; } = "1.0";

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string p = Environment.GetEnvironmentVariable("PROGRAM_DATA");
                    if (string.IsNullOrEmpty(p))
                        p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Program", "persistent");
                    try { Directory.CreateDirectory(p); } catch (Exception) { }
                    s_PersistentDataPath = p.Replace('\\', '/');
                }
                return s_PersistentDataPath;
            }
        }

        // Re-reads PROGRAM_DATA (for tests that point it somewhere else).
        internal static void ResetPaths() { s_PersistentDataPath = null; }

        static string BaseFolder
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PROGRAM_DATA");
                if (!string.IsNullOrEmpty(p)) return p.Replace('\\', '/');
                return AppContext.BaseDirectory.TrimEnd('/', '\\').Replace('\\', '/');
            }
        }

        public static string dataPath
        {
            get
            {
                string p = Path.Combine(BaseFolder, "Program_Data");
                try { Directory.CreateDirectory(p); } catch (Exception) { }
                return p.Replace('\\', '/');
            }
        }

        public static string streamingAssetsPath
        {
            get
            {
                string p = Path.Combine(dataPath, "StreamingAssets");
                try { Directory.CreateDirectory(p); } catch (Exception) { }
                return p.Replace('\\', '/');
            }
        }

        public static void Quit() { Quit(0); }

        public static void Quit(int exitCode)
        {
            EngineHost.ExitCode = exitCode;
            EngineHost.QuitRequested = true;
        }

        internal static void RaiseQuitting()
        {
            try { quitting?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
        }





        // The console line and the events for one log message.
        internal static void RaiseLog(string condition, string stackTrace, LogType type, string consoleText)
        {
            if (EngineHost.LogToConsole)
            {
                string line = consoleText ?? condition;
                lock (s_LogLock)
                {
                    switch (type)
                    {
                        case LogType.Log: Console.Out.WriteLine(line); break;
                        case LogType.Warning: Console.Out.WriteLine("Warning: " + line); break;
                        case LogType.Assert: Console.Error.WriteLine("Assert: " + line); break;
                        case LogType.Error: Console.Error.WriteLine("Error: " + line); break;
                        default: Console.Error.WriteLine("Exception: " + line); break;
                    }
                }
            }
            if (s_InLog) return;
            s_InLog = true;
            try
            {
                if (EngineHost.IsMainThread)
                {
                    try { logMessageReceived?.Invoke(condition, stackTrace, type); } catch (Exception) { }
                }
                else
                {
                    EngineHost.Post(() => { try { logMessageReceived?.Invoke(condition, stackTrace, type); } catch (Exception) { } });
                }
            }
            finally
            {
                s_InLog = false;
            }
        }

        internal static void ClearEvents()
        {
            quitting = null;
            lowMemory = null;
        }
    }

}
