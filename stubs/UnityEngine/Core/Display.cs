// Stand-in for Unity: UnityEngine.Display, UnityEngine.Caching and UnityEngine.ScreenCapture.
// One monitor the size of Screen; the asset-bundle cache holds nothing; a screenshot writes no file (plain: a picture).
namespace UnityEngine
{
    public class Display
    {
        public static Display[] displays = new Display[] { new Display() };

        public int systemWidth { get { return Screen.width; } }
        public int systemHeight { get { return Screen.height; } }
        public bool active { get; private set; } = true;

        public void Activate() { active = true; }
    }

    public static class Caching
    {
        /// <summary>Nothing is cached, so clearing always succeeds.</summary>
        public static bool ClearCache() { return true; }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename) { }
    }
}
