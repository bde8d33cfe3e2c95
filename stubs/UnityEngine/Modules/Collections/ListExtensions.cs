// Stand-in for Unity: Unity.Collections.ListExtensions (RemoveAtSwapBack: the last element takes the removed
// one's place, so the order is not kept).
using System.Collections.Generic;

namespace Unity.Collections
{
    public static class ListExtensions
    {
        public static void RemoveAtSwapBack<T>(this List<T> list, int index)
        {
            int last = list.Count - 1;
            list[index] = list[last];
            list.RemoveAt(last);
        }
    }
}
