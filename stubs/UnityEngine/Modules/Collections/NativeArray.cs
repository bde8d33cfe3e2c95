// Stand-in for Unity: Unity.Collections.NativeArray<T> (for real, on a managed array; GetSubArray views share
// it), Allocator and NativeArrayOptions. Dispose only drops the reference.
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.Jobs;

namespace Unity.Collections
{
    public enum Allocator { Invalid = 0, None = 1, Temp = 2, TempJob = 3, Persistent = 4, AudioKernel = 5 }

    public enum NativeArrayOptions { UninitializedMemory = 0, ClearMemory = 1 }

    public struct NativeArray<T> : IDisposable, IEnumerable<T>, IEquatable<NativeArray<T>> where T : struct
    {
        internal T[] m_Array;
        internal int m_Start;
        internal int m_Length;

        public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory)
        {
            if (length < 0) throw new ArgumentOutOfRangeException(nameof(length), "Length must be >= 0");
            if (allocator <= Allocator.None) throw new ArgumentException("Allocator must be Temp, TempJob or Persistent", nameof(allocator));
            // The options argument is ignored here, so the array always starts zeroed, whereas
            // Unity leaves the memory uninitialized under UninitializedMemory.
            m_Array = new T[length];
            m_Start = 0;
            m_Length = length;
        }

        public NativeArray(T[] array, Allocator allocator)
        {
            if (array == null) throw new ArgumentNullException(nameof(array));
            // The allocator is not checked in this constructor or the next, whereas Unity rejects
            // Invalid and None here too.
            m_Array = (T[])array.Clone();
            m_Start = 0;
            m_Length = array.Length;
        }

        public NativeArray(NativeArray<T> array, Allocator allocator)
        {
            m_Array = array.ToArray();
            m_Start = 0;
            m_Length = m_Array.Length;
        }

        internal NativeArray(T[] backing, int start, int length)
        {
            m_Array = backing;
            m_Start = start;
            m_Length = length;
        }

        public int Length => m_Length;

        public T this[int index]
        {
            get
            {
                if ((uint)index >= (uint)m_Length) throw new IndexOutOfRangeException("Index " + index + " is out of range of '" + m_Length + "' Length.");
                return m_Array[m_Start + index];
            }
            set
            {
                if ((uint)index >= (uint)m_Length) throw new IndexOutOfRangeException("Index " + index + " is out of range of '" + m_Length + "' Length.");
                m_Array[m_Start + index] = value;
            }
        }

        internal Span<T> AsSpan() => m_Array == null ? Span<T>.Empty : new Span<T>(m_Array, m_Start, m_Length);

        /// <summary>
        /// Only this copy of the struct is cleared here, so other copies and GetSubArray views go
        /// on using the same managed array, and indexing this copy afterwards throws
        /// IndexOutOfRangeException. Unity frees the buffer, invalidates every copy and reports any
        /// later use as use of a disposed array.
        /// </summary>
        public void Dispose()
        {
            m_Array = null;
            m_Length = 0;
            m_Start = 0;
        }

        public T[] ToArray() { return AsSpan().ToArray(); }

        public void CopyFrom(T[] array)
        {
            if (array == null) throw new ArgumentNullException(nameof(array));
            if (array.Length != m_Length) throw new ArgumentException("source and destination length must be the same");
            array.AsSpan().CopyTo(AsSpan());
        }

        public void CopyFrom(NativeArray<T> array)
        {
            if (array.Length != m_Length) throw new ArgumentException("source and destination length must be the same");
            array.AsSpan().CopyTo(AsSpan());
        }

        public void CopyTo(T[] array)
        {
            if (array == null) throw new ArgumentNullException(nameof(array));
            if (array.Length != m_Length) throw new ArgumentException("source and destination length must be the same");
            AsSpan().CopyTo(array);
        }

        public void CopyTo(NativeArray<T> array)
        {
            if (array.Length != m_Length) throw new ArgumentException("source and destination length must be the same");
            AsSpan().CopyTo(array.AsSpan());
        }

        public NativeArray<T> GetSubArray(int start, int length)
        {
            if (start < 0 || length < 0 || start + length > m_Length) throw new ArgumentOutOfRangeException(nameof(start));
            return new NativeArray<T>(m_Array, m_Start + start, length);
        }

        public static void Copy(NativeArray<T> src, int srcIndex, NativeArray<T> dst, int dstIndex, int length)
        {
            Check(src.Length, srcIndex, dst.Length, dstIndex, length);
            src.AsSpan().Slice(srcIndex, length).CopyTo(dst.AsSpan().Slice(dstIndex, length));
        }

        public static void Copy(T[] src, int srcIndex, NativeArray<T> dst, int dstIndex, int length)
        {
            if (src == null) throw new ArgumentNullException(nameof(src));
            Check(src.Length, srcIndex, dst.Length, dstIndex, length);
            src.AsSpan(srcIndex, length).CopyTo(dst.AsSpan().Slice(dstIndex, length));
        }

        public static void Copy(NativeArray<T> src, int srcIndex, T[] dst, int dstIndex, int length)
        {
            if (dst == null) throw new ArgumentNullException(nameof(dst));
            Check(src.Length, srcIndex, dst.Length, dstIndex, length);
            src.AsSpan().Slice(srcIndex, length).CopyTo(dst.AsSpan(dstIndex, length));
        }

        static void Check(int srcLen, int srcIndex, int dstLen, int dstIndex, int length)
        {
            if (length < 0) throw new ArgumentOutOfRangeException(nameof(length), "length must be equal or greater than zero.");
            if (srcIndex < 0 || srcIndex + length > srcLen) throw new ArgumentOutOfRangeException(nameof(srcIndex), "srcIndex is outside the range of valid indexes for the source NativeArray.");
            if (dstIndex < 0 || dstIndex + length > dstLen) throw new ArgumentOutOfRangeException(nameof(dstIndex), "dstIndex is outside the range of valid indexes for the destination NativeArray.");
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < m_Length; i++) yield return m_Array[m_Start + i];
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public bool Equals(NativeArray<T> other) { return ReferenceEquals(m_Array, other.m_Array) && m_Start == other.m_Start && m_Length == other.m_Length; }
        public override bool Equals(object obj) { return obj is NativeArray<T> o && Equals(o); }
        public override int GetHashCode() { return (m_Array == null ? 0 : m_Array.GetHashCode()) ^ (m_Start * 397) ^ m_Length; }
        public static bool operator ==(NativeArray<T> left, NativeArray<T> right) { return left.Equals(right); }
        public static bool operator !=(NativeArray<T> left, NativeArray<T> right) { return !left.Equals(right); }
    }
}
