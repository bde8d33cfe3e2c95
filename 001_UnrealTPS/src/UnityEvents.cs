using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One node of a Bezier path: p1 is the node position and h1 its control handle. The hidden fields
/// are not shown in the Inspector, and internalDistance holds ten samples unless it is reassigned.
/// </summary>
[System.Serializable]
public class PathPoint
{
    #region Variables

    /// <summary>
    /// The position of the node on the curve (where control points begin).
    /// </summary>
    public Vector3 p1;

    /// <summary>
    /// The position of the control point for this node.
    /// </summary>
    public Vector3 h1;

    /// <summary>
    /// Distance between this node and the next one
    /// </summary>
    [HideInInspector]
    public float distance;

    /// <summary>
    /// Bezier curve for the current node
    /// </summary>
    [HideInInspector]
    public Bezier bezier = new Bezier(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero);

    /// <summary>
    /// Internal distance, for pre-calculation of the velocity
    /// </summary>
    [HideInInspector]
    public float[] internalDistance = new float[10];

    #endregion Variables
}
/// <summary>
/// These are concrete, non-generic subclasses so that Unity can serialize each event and show it in
/// the Inspector. Unity does not serialize a generic UnityEvent&lt;T&gt; field directly.
/// </summary>
[System.Serializable]
public class UnityEventFloat : UnityEvent<float> { }
[System.Serializable]
public class UnityEventInt : UnityEvent<int> { }
[System.Serializable]
public class UnityEventBool : UnityEvent<bool> { }
[System.Serializable]
public class UnityEventString : UnityEvent<string> { }
[System.Serializable]
public class UnityEventByteArray : UnityEvent<byte[]> { }
[System.Serializable]
public class UnityEventFloatArray : UnityEvent<float[]> { }

[System.Serializable]
public class UnityEventTexture : UnityEvent<Texture> { }
[System.Serializable]
public class UnityEventTexture2D : UnityEvent<Texture2D> { }
[System.Serializable]
public class UnityEventRenderTexture : UnityEvent<RenderTexture> { }
[System.Serializable]
public class UnityEventWebcamTexture : UnityEvent<WebCamTexture> { }

[System.Serializable]
public class UnityEventInputTouch : UnityEvent<Touch[]> { }
public class UnityEventClass : MonoBehaviour
{
    
}
