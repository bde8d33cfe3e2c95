/*
 * Adds an item to a hash set only when the set does not already contain it.
 */
using System.Collections.Generic;

public static class HashSetExtensions
{
    public static void AddIfnoExist<T>(this HashSet<T> tmp,T Item)
    {
        if (!tmp.Contains(Item))
        {
            tmp.Add(Item);
        }
    }
}
