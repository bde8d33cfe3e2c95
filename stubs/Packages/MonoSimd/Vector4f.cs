// Stand-in for Mono.Simd: Vector4f, four floats with element-wise addition, computed for real
// (without SIMD), and SimdRuntime (which reports no acceleration). Written from the scripts' calls.
namespace Mono.Simd
{
    public struct Vector4f
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4f(float x, float y, float z, float w)
        {
            X = x; Y = y; Z = z; W = w;
        }

        /// <summary>All four lanes set to value.</summary>
        public Vector4f(float value)
        {
            X = value; Y = value; Z = value; W = value;
        }

        public static Vector4f One { get { return new Vector4f(1f); } }

        public static Vector4f operator +(Vector4f a, Vector4f b) { return new Vector4f(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W); }
    }

    [System.Flags]
    public enum AccelMode
    {
        None = 0,
    }

    public static class SimdRuntime
    {
        public static AccelMode AccelMode { get { return AccelMode.None; } }
    }
}
