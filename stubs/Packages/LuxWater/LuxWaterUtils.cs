// Stand-in for Lux Water: LuxWaterUtils (global, as the scripts name it without a using): the Gerstner
// wave description read from a water material and the displacement of a point by those waves at a
// time, computed for real (four waves: direction, frequency, steepness, amplitude, speed).
// Written from the scripts' calls.
using UnityEngine;

public static class LuxWaterUtils
{
    public struct GersterWavesDescription
    {
        public Vector4 steepness;
        public Vector4 amp;
        public Vector4 freq;
        public Vector4 speed;
        public Vector4 dirAB;
        public Vector4 dirCD;
        public Vector4 secondaryWaveParams;
        public Vector3 scale;
    }

    /// <summary>Reads the wave settings from the material (zero waves when it has none).</summary>
    public static void GetGersterWavesDescription(ref GersterWavesDescription description, Material material)
    {
        if (material == null) { description = default; return; }
        description.steepness = material.GetVector("_GSteepness");
        description.amp = material.GetVector("_GAmplitude");
        description.freq = material.GetVector("_GFinalFrequency");
        description.speed = material.GetVector("_GFinalSpeed");
        description.dirAB = material.GetVector("_GDirectionAB");
        description.dirCD = material.GetVector("_GDirectionCD");
        description.secondaryWaveParams = material.GetVector("_GerstnerSecondaryWaves");
        Vector4 s = material.GetVector("_GerstnerVertexIntensity");
        description.scale = new Vector3(s.x == 0f ? 1f : s.x, s.y == 0f ? 1f : s.y, s.z == 0f ? 1f : s.z);
    }

    /// <summary>The offset the four waves give the point at time (seconds, added to Time.time).</summary>
    public static Vector3 GetGestnerDisplacement(Vector3 worldPosition, GersterWavesDescription d, float timeOffset)
    {
        float t = Time.time + timeOffset;
        Vector2 xz = new Vector2(worldPosition.x, worldPosition.z);
        Vector3 offset = Vector3.zero;
        Vector2[] dirs = { new Vector2(d.dirAB.x, d.dirAB.y), new Vector2(d.dirAB.z, d.dirAB.w), new Vector2(d.dirCD.x, d.dirCD.y), new Vector2(d.dirCD.z, d.dirCD.w) };
        float[] steep = { d.steepness.x, d.steepness.y, d.steepness.z, d.steepness.w };
        float[] amp = { d.amp.x, d.amp.y, d.amp.z, d.amp.w };
        float[] freq = { d.freq.x, d.freq.y, d.freq.z, d.freq.w };
        float[] speed = { d.speed.x, d.speed.y, d.speed.z, d.speed.w };
        for (int i = 0; i < 4; i++)
        {
            if (amp[i] == 0f) continue;
            float phase = freq[i] * Vector2.Dot(dirs[i], xz) + speed[i] * t;
            float c = Mathf.Cos(phase), s = Mathf.Sin(phase);
            float q = steep[i] * amp[i];
            offset.x += q * dirs[i].x * c;
            offset.z += q * dirs[i].y * c;
            offset.y += amp[i] * s;
        }
        return Vector3.Scale(offset, d.scale);
    }
}
