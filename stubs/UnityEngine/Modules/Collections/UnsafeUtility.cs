// Stand-in for Unity: Unity.Collections.LowLevel.Unsafe.UnsafeUtility (sizes of value types).
namespace Unity.Collections.LowLevel.Unsafe
{
    public static class UnsafeUtility
    {
        public static int SizeOf<T>() where T : struct { return System.Runtime.CompilerServices.Unsafe.SizeOf<T>(); }
    }
}
