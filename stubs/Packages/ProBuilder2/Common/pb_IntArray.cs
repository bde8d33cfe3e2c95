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

        public int this[int i] { get { return array[i]; } set { array[i] = value; } }
    }
}
