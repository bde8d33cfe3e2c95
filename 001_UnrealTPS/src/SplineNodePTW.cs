/*
 * A spline control point that raises Changed whenever SetPosition or SetDirection stores a value
 * different from the current one.
 */
using UnityEngine;
using UnityEngine.Events;
using static MethodExtenders;

[System.Serializable]
public class SplineNodePTW
{
    public Vector3 position;
    public Vector3 direction;
    public Quaternion Rotacion;

    [HideInInspector]
    public UnityEvent Changed = new UnityEvent();

    public SplineNodePTW(Vector3 position, Vector3 direction, Quaternion Rotacion)
    {
        SetPosition(position);
        // Assigning direction first makes SetDirection find an equal value and skip Changed. Only
        // SetPosition can fire here, and only when the position is not zero.
        this.direction = direction;
        SetDirection(direction);
        this.Rotacion = Rotacion;
    }

    public void SetPosition(Vector3 p)
    {
        if (!position.Equals(p))
        {
            position.x = p.x;
            position.y = p.y;
            position.z = p.z;

            if (Changed != null)
                Changed.Invoke();
        }
    }

    public void SetDirection(Vector3 d)
    {
        if (!direction.Equals(d))
        {
            direction.x = d.x;
            direction.y = d.y;
            direction.z = d.z;


            if (Changed != null)
                Changed.Invoke();
        }
    }
}
