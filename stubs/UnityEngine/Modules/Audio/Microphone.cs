// Stand-in for Unity: UnityEngine.Microphone (no recording device here: devices is empty, Start gives null).
namespace UnityEngine
{
    public sealed class Microphone
    {
        public static string[] devices => new string[0];

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            Debug.LogError("Microphone.Start: no microphone device (" + deviceName + ")");
            return null;
        }

        public static void End(string deviceName) { }

        public static bool IsRecording(string deviceName) { return false; }

        public static int GetPosition(string deviceName) { return 0; }

        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq)
        {
            minFreq = 0;
            maxFreq = 0;
        }
    }
}
