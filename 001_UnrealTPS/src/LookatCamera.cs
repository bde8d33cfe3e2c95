/*
 * Turns this object each frame toward the transform set by Init. With Inverse on, it turns away
 * instead by looking at the target's position mirrored through its own.
 */
using UnityEngine;
using SolvotoCore;

public class LookatCamera : MonoBehaviour
{
    public Transform TransformLookAt;
    public bool Inverse = true;
    public Transform Me;
    void Awake()
    {
        Me = transform;
    }
    public void Init(Transform TCamara)
    {
        TransformLookAt = TCamara;
    }
    void Update()
    {
        if (Me == null) Awake();
        if (Inverse)
        {
            Me.LookAt(2.0f * Me.position - TransformLookAt.transform.position);
        }
        else
        {
            Me.LookAt(TransformLookAt.transform);
        }
    }
}
