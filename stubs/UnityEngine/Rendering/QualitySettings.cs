// Stand-in for Unity: UnityEngine.QualitySettings (the quality level and a few settings, kept as plain values).
namespace UnityEngine
{
    public static class QualitySettings
    {
        const int LevelCount = 6; // Unity's default list: Very Low, Low, Medium, High, Very High, Ultra
        static int s_Level = LevelCount - 1;

        public static int GetQualityLevel() => s_Level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            if (index < 0) index = 0;
            if (index >= LevelCount) index = LevelCount - 1;
            s_Level = index;
        }

        public static int vSyncCount { get; set; } = 1;
        public static ColorSpace activeColorSpace => ColorSpace.Linear;
    }
}
