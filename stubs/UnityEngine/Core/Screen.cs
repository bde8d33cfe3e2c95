// Stand-in for Unity: UnityEngine.Screen and Resolution. A fixed 1920x1080 window; SetResolution keeps the values.
using System;

namespace UnityEngine
{
    public class Screen
    {
        static int s_Width = 1920;
        static int s_Height = 1080;
        static bool s_FullScreen = true;
        static FullScreenMode s_Mode = FullScreenMode.FullScreenWindow;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        /// <summary>
        /// Always 96 here; Unity reports the display's own DPI, or 0 when it cannot tell.
        /// </summary>
        public static float dpi { get { return 96f; } }

        public static bool fullScreen
        {
            get { return s_FullScreen; }
            set { s_FullScreen = value; s_Mode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
        }

        public static FullScreenMode fullScreenMode
        {
            get { return s_Mode; }
            set { s_Mode = value; s_FullScreen = value != FullScreenMode.Windowed; }
        }

        // As in Unity: in full screen the monitor runs at the resolution set (SetResolution); windowed, at the desktop's 1920x1080.
        public static Resolution currentResolution { get { return s_FullScreen ? new Resolution { width = s_Width, height = s_Height, refreshRate = 60 } : new Resolution { width = 1920, height = 1080, refreshRate = 60 }; } }
        /// <summary>
        /// One fixed entry here; Unity lists every full-screen mode the monitor supports.
        /// </summary>
        public static Resolution[] resolutions { get { return new[] { new Resolution { width = 1920, height = 1080, refreshRate = 60 } }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
        }

        /// <summary>
        /// The refresh rate is ignored here; Unity asks the display for it.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }

        internal static void ResetState()
        {
            s_Width = 1920;
            s_Height = 1080;
            s_FullScreen = true;
            s_Mode = FullScreenMode.FullScreenWindow;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        MaximizedWindow = 2,
        Windowed = 3
    }


}
