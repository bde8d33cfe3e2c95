/*
 * Reads and writes the system clipboard through Unity's GUIUtility.systemCopyBuffer, and can
 * lazily look up and cache a non-public static property of that name by reflection.
 */
using UnityEngine;
using System;
using System.Reflection;

public class ClipboardHelper
{
      // getter / setter for clipboard
    public static string clipBoard
    {
        get
        {
            return GUIUtility.systemCopyBuffer;
        }
        set
        {
            GUIUtility.systemCopyBuffer = value;
        }
    }


     // access to GUIUtility internal member. useful for TextArea copy/cut/paste handling:
    private static PropertyInfo m_systemCopyBufferProperty = null;
    private static PropertyInfo GetSystemCopyBufferProperty()
    {
        if (m_systemCopyBufferProperty == null)
        {
            // Only a non-public static property matches; a failed lookup stays null, so it throws
            // and the next call searches again.
            m_systemCopyBufferProperty = typeof(GUIUtility).GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);

            if (m_systemCopyBufferProperty == null)
                throw new Exception("Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed");
        }

        return m_systemCopyBufferProperty;
    }
}
