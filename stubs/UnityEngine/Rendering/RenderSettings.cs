// Stand-in for Unity: UnityEngine.RenderSettings (the scene's lighting settings, kept as plain values).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Material skybox { get; set; }
        public static Light sun { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
        public static Color ambientSkyColor { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);
    }
}
