// Stand-in for UIWidgets: ColorHSV, a colour as hue (0-359) and saturation, value, alpha (0-255), converted to and
// from Color for real.
using UnityEngine;

namespace UIWidgets
{
    public struct ColorHSV
    {
        public int H;
        public int S;
        public int V;
        public int A;

        public ColorHSV(Color color)
        {
            float r = color.r, g = color.g, b = color.b;
            float max = Mathf.Max(r, Mathf.Max(g, b)), min = Mathf.Min(r, Mathf.Min(g, b)), d = max - min;
            float h = 0f;
            if (d > 0f)
            {
                if (max == r) h = 60f * (((g - b) / d) % 6f);
                else if (max == g) h = 60f * ((b - r) / d + 2f);
                else h = 60f * ((r - g) / d + 4f);
            }
            if (h < 0f) h += 360f;
            H = Mathf.RoundToInt(h) % 360;
            S = Mathf.RoundToInt((max <= 0f ? 0f : d / max) * 255f);
            V = Mathf.RoundToInt(max * 255f);
            A = Mathf.RoundToInt(color.a * 255f);
        }

        public static implicit operator Color(ColorHSV hsv)
        {
            float h = ((hsv.H % 360) + 360) % 360, s = Mathf.Clamp01(hsv.S / 255f), v = Mathf.Clamp01(hsv.V / 255f);
            float c = v * s, x = c * (1f - Mathf.Abs((h / 60f) % 2f - 1f)), m = v - c;
            float r, g, b;
            if (h < 60f) { r = c; g = x; b = 0f; }
            else if (h < 120f) { r = x; g = c; b = 0f; }
            else if (h < 180f) { r = 0f; g = c; b = x; }
            else if (h < 240f) { r = 0f; g = x; b = c; }
            else if (h < 300f) { r = x; g = 0f; b = c; }
            else { r = c; g = 0f; b = x; }
            return new Color(r + m, g + m, b + m, Mathf.Clamp01(hsv.A / 255f));
        }
    }
}
