/*
 * Extension that checks a Unity object by raw reference, bypassing Unity's overloaded equality.
 */
using UnityEngine;
using System;
public static class MethodExtenders
{

  public static bool IsNull(this UnityEngine.Object pSrc)
  {
    try
    {
      return ((object)pSrc == null);
    }
    catch (Exception)
    {
      return true;
    }
  }
}
