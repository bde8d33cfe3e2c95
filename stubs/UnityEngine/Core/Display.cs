// Stand-in for Unity: UnityEngine.Display, UnityEngine.Caching and UnityEngine.ScreenCapture.
// One monitor the size of Screen; the asset-bundle cache holds nothing; a screenshot writes a PNG file of the Screen's size
// with nothing drawn in it (plain: a picture; black, as no camera draws), for callers that wait for the file and load it.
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
        public static void CaptureScreenshot(string filename)
        {
            var t = new Texture2D(System.Math.Max(1, Screen.width), System.Math.Max(1, Screen.height), TextureFormat.RGBA32, false);
            var black = new Color32[t.width * t.height];
            for (int i = 0; i < black.Length; i++) black[i] = new Color32(0, 0, 0, 255);
            t.SetPixels32(black);
            System.IO.File.WriteAllBytes(filename, t.EncodeToPNG());
        }
    }
}
