// Stand-in for Unity: UnityEngine.Profiling.Profiler (settings kept; nothing is recorded).
namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static bool enabled { get; set; }
        public static string logFile { get; set; } = "";
        public static bool enableBinaryLog { get; set; }
    }
}
