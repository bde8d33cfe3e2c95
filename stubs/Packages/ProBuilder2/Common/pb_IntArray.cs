// Stand-in for ProBuilder 2 (namespace ProBuilder2.Common): pb_IntArray, one group of vertex indices
// of a pb_Object that share a position (pb_Object.sharedIndices). Written from the callers.
using System;

namespace ProBuilder2.Common
{
    [Serializable]
    public class pb_IntArray
    {
        public int[] array;

        public pb_IntArray(int[] array)
        {
            this.array = array ?? new int[0];
        }

        public int Length { get { return array.Length; } }

        public int this[int i] { get { return array[i]; } set { array[i] = value; } }

        /// <summary>The index of the group that holds vertex index, or -1.</summary>
        internal static int IndexOf(pb_IntArray[] groups, int index)
        {
            if (groups == null) return -1;
            for (int g = 0; g < groups.Length; g++)
            {
                int[] a = groups[g].array;
                for (int i = 0; i < a.Length; i++) if (a[i] == index) return g;
            }
            return -1;
        }
    }
}
