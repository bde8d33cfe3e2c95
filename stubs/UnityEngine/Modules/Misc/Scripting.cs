// Stand-in for Unity: UnityEngine.Scripting (GarbageCollector mode kept, the Preserve attribute).
using System;

namespace UnityEngine.Scripting
{
    public static class GarbageCollector
    {
        public enum Mode { Disabled = 0, Enabled = 1, Manual = 2 }

        public static Mode GCMode { get; set; } = Mode.Enabled;
    }
}
