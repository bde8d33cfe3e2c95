// Stand-in for Unity: UnityEngine.SystemInfo (plain values of the machine it runs on).
using System;

namespace UnityEngine
{
    public class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";

        public static bool supportsImageEffects { get { return true; } }
        public static bool supportsComputeShaders { get { return false; } }
        public static bool supportsInstancing { get { return true; } }
        public static bool supportsRenderTextures { get { return true; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }

        public static OperatingSystemFamily operatingSystemFamily
        {
            get
            {
                if (OperatingSystem.IsWindows()) return OperatingSystemFamily.Windows;
                if (OperatingSystem.IsMacOS()) return OperatingSystemFamily.MacOSX;
                if (OperatingSystem.IsLinux()) return OperatingSystemFamily.Linux;
                return OperatingSystemFamily.Other;
            }
        }

        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "PC"; } }
        public static string deviceUniqueIdentifier { get { return "00000000000000000000000000000000"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return "CPU"; } }
        public static int systemMemorySize { get { return 8192; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static int maxTextureSize { get { return 16384; } }
    }

    public enum OperatingSystemFamily
    {
        Other = 0,
        MacOSX = 1,
        Windows = 2,
        Linux = 3
    }

}
