// Stand-in for the UnifyWiki HSBColor script: HSBColor, a hue/saturation/brightness/alpha colour
// (each 0..1) and its conversion to a Color, computed for real. Written from the scripts' calls.
using System;
using UnityEngine;

[Serializable]
public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public static Color ToColor(HSBColor hsb)
    {
        float v = hsb.b;
        if (hsb.s <= 0f) return new Color(v, v, v, hsb.a);
        float h = Mathf.Repeat(hsb.h, 1f) * 6f;
        int sector = (int)Mathf.Floor(h);
        float f = h - sector;
        float p = v * (1f - hsb.s), q = v * (1f - hsb.s * f), t = v * (1f - hsb.s * (1f - f));
        switch (sector % 6)
        {
            case 0: return new Color(v, t, p, hsb.a);
            case 1: return new Color(q, v, p, hsb.a);
            case 2: return new Color(p, v, t, hsb.a);
            case 3: return new Color(p, q, v, hsb.a);
            case 4: return new Color(t, p, v, hsb.a);
            default: return new Color(v, p, q, hsb.a);
        }
    }
}
