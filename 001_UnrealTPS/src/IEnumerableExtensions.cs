/*
 * Copies a sequence into a new list, dropping null elements through OfType.
 */
using System.Collections.Generic;
using System.Linq;

public static class IEnumerableExtensions
{
    public static List<T> ToListPTW<T>(this IEnumerable<T> tmp)
    {
        return tmp.OfType<T>().ToList();
    }
}
