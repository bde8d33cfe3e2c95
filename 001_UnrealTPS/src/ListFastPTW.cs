/*
 * A list that wraps List<T> and keeps a cached array copy for indexed reads. Every mutating call
 * sets dirty. The indexer and ToArray rebuild the array from the list only when dirty, so a run of
 * reads after a change pays for one copy. Enumeration, search and Count go straight to the inner
 * list.
 */
using System.Collections;
using System.Collections.Generic;

public class ListFastPTW<T> : IList<T>
{
    private T[] array;
    public bool IsFixedSize;
    public bool IsReadOnly;
    private bool dirty;
    private List<T> lista = new List<T>();

    public ListFastPTW()
    {
        dirty = true;
    }

    public T this[int index]
    {
        get
        {
            if (dirty)
            {
                array = lista.ToArray();
                dirty = false;
            }
            // An out-of-range index throws from the array; e.g. any index on an empty list.
            return array[index];
        }
        set
        {
            if (dirty)
            {
                array = lista.ToArray();
                dirty = false;
            }
            // Writes both copies, so the cached array stays valid without a rebuild.
            array[index] = value;
            lista[index] = value;
        }
    }

    public int Count
    {
        get
        {
            return lista.Count;
        }
    }

    bool ICollection<T>.IsReadOnly
    {
        get
        {
            return false;
        }
    }

    public void AddRange(IEnumerable<T> collection)
    {
        lista.AddRange(collection);
        dirty = true;
    }

    /// <summary>
    /// Copies through the other list's indexer, which rebuilds that list's cached array at most
    /// once before the loop.
    /// </summary>
    internal void AddRange(ListFastPTW<T> level)
    {
        var j = level.Count;
        for (int i = 0; i < j; i++)
        {
            lista.Add(level[i]);
        }
        dirty = true;
    }

    public void Add(T value)
    {
        lista.Add(value);
        dirty = true;
    }

    public void Clear()
    {
        lista.Clear();
        // Dropping the array releases the old copy; the next read rebuilds an empty one.
        array = null;
        dirty = true;
    }

    public bool Contains(T value)
    {
        return lista.Contains(value);
    }

    public void CopyTo(T[] array, int index)
    {
        lista.CopyTo(array, index);
    }

    public IEnumerator GetEnumerator()
    {
        return lista.GetEnumerator();
    }

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
        return lista.GetEnumerator();
    }

    public int IndexOf(T value)
    {
        return lista.IndexOf(value);
    }

    public void Insert(int index, T value)
    {
        lista.Insert(index, value);
        dirty = true;
    }

    public bool Remove(T value)
    {
        // Marked dirty even when value is absent and nothing is removed.
        dirty = true;
        return lista.Remove(value);
    }

    public void RemoveAt(int index)
    {
        dirty = true;
        lista.RemoveAt(index);
    }

    internal void RemoveRange(int columnStart, int columnCount)
    {
        // Always removes at columnStart, because later items shift down; e.g. start 2 and count 3
        // remove the items first found at 2, 3 and 4.
        for (int i = columnStart; i < columnStart + columnCount; i++)
        {
            lista.RemoveAt(columnStart);
        }
        dirty = true;
    }

    internal T[] ToArray()
    {
        if (dirty)
        {
            array = lista.ToArray();
            dirty = false;
        }
        // Returns the cached array itself, so callers share it and see later indexer writes until
        // the next rebuild.
        return array;
    }

    public new int GetHashCode()
    {
        // Hides object.GetHashCode rather than overriding it, and returns the inner list's hash.
        return lista.GetHashCode();
    }
}
