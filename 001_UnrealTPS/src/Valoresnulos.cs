/*
 * Holds fixed sentinel vectors that mark absent Vector3 and Vector2 values.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Valoresnulos
{
    public static Vector3 Vector3Nulo= new Vector3(22f, 9f, 1974f);
    public static  Vector2 Vector2Nulo = new Vector2(-1.10101f, -1.10101f);
}
