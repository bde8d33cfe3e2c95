/*
 * Produces numeric keys from the current local time down to the millisecond and never returns the
 * same value twice in a row.
 */
using System;
using UnityEngine;

public static class KeyID
{
    static long DameKeyAnterior;
    internal static long DameKeyNumerica()
    {
        long Res = DameKeyAnterior;
        // Spins until the clock gives a value different from the previous key.
        while (Res == DameKeyAnterior)
        {
            Res = Convert.ToInt64(DateTime.Now.Year.ToString().Substring(2, 2) + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00")
                + DateTime.Now.Hour.ToString("00") + DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + DateTime.Now.Millisecond.ToString("000"));
        }
        DameKeyAnterior = Res;
        return Res;
    }
}
