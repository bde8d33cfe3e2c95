// Stand-in for Unity: Unity.Collections.NativeSlice<T> (a view on a NativeArray; SliceConvert reinterprets
// the bytes into a new slice: a copy here, which is what the callers read).
using System;
using System.Runtime.InteropServices;

namespace Unity.Collections
{
    /// <summary>
    /// Wraps a sub-array of a NativeArray. Because SliceConvert copies, writes through its result
    /// never reach this slice, whereas Unity's converted slice shares the same memory.
    /// </summary>
    public struct NativeSlice<T> where T : struct
    {
        readonly NativeArray<T> m_View;

        public NativeSlice(NativeArray<T> array) : this(array, 0, array.Length) { }
        public NativeSlice(NativeArray<T> array, int start) : this(array, start, array.Length - start) { }
        public NativeSlice(NativeArray<T> array, int start, int length) { m_View = array.GetSubArray(start, length); }
        public NativeSlice(NativeSlice<T> slice, int start) : this(slice.m_View, start, slice.Length - start) { }
        public NativeSlice(NativeSlice<T> slice, int start, int length) : this(slice.m_View, start, length) { }

        public int Length => m_View.Length;

        public NativeSlice<U> SliceConvert<U>() where U : struct
        {
            Span<T> src = m_View.AsSpan();
            int bytes = src.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<T>();
            int usize = System.Runtime.CompilerServices.Unsafe.SizeOf<U>();
            if (bytes % usize != 0) throw new InvalidOperationException("SliceConvert requires that Length * sizeof(T) is a multiple of sizeof(U).");
            U[] converted = MemoryMarshal.Cast<T, U>(src).ToArray();
            return new NativeSlice<U>(new NativeArray<U>(converted, 0, converted.Length));
        }

        public void CopyTo(T[] array) { m_View.CopyTo(array); }
        public void CopyTo(NativeArray<T> array) { m_View.CopyTo(array); }
    }
}
