/*
 * Static pass-throughs to UnityEngine.Object's DestroyImmediate and Instantiate overloads. Each
 * one forwards its arguments unchanged and returns Unity's result.
 */
using UnityEngine;

public class ObjectPTW : Object
{
    public static void DestroyImmediate<T>(T original) where T : Object
    {
        // Destroys at once rather than at the end of the frame, so the object is gone when this
        // returns.
        Object.DestroyImmediate(original);
    }

    public static T Instantiate<T>(T original) where T :Object
    {
        return Object.Instantiate(original);
    }

    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T :Object

    {
        // True keeps the clone's world pose under parent; false keeps its local pose.
        return Object.Instantiate(original, parent, worldPositionStays);
    }

    public  static T Instantiate<T>(T original, Transform parent) where T:Object
    {
        return Object.Instantiate(original, parent);
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
    {
        return Object.Instantiate(original, position,rotation, parent);
    }
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        return Object.Instantiate(original,position, rotation);

    }
}
