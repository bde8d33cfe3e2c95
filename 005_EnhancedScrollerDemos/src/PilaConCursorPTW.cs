/*
 * Keeps a list with a movable cursor for stepping back and forward through pushed items. Pop()
 * returns the item at the cursor and steps back; Pop(true) steps forward, stopping at the last
 * item. The cursor starts at 0, not -1. With items A, B and C and cursor 2, Pop returns C and
 * leaves cursor 1, then Pop(true) returns C again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PilaConCursorPTW<T>
{ 
    List<T> Items = new List<T>();
    public int Cursor;

    public void Push(T item)
    {
        // Below the end, Push overwrites the next slot and keeps later items; at the end it
        // appends.
        if (Cursor < Items.Count-1)
        {
            Cursor++;
            Items[Cursor] = item;
        }
        else
        {
            Items.Add(item);
            Cursor = Items.Count - 1;
 
        }
    }


    public void DeleteLast()
    {
        try
        {
            Items.RemoveAt(Items.Count - 1);
        }
        catch (Exception)
        {
            
        }
    }

    public T Pop(bool inverso = false)
    {
        if (Cursor == -1 && !inverso) return default(T);
        if ((Cursor >= 0 || (inverso && Cursor == -1 && Items.Count > 0)) && Cursor < Items.Count)
        {
           
            if (!inverso)
            {
                T i = Items[Cursor];
                Cursor--;
                return i;
            }else
            {
                Cursor++;
                if (Cursor >= Items.Count) Cursor = Items.Count - 1;
                return Items[Cursor];
            }
        }
        return default(T);
    }
}
