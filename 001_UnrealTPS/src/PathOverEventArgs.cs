/*
 * Carries the velocity, roll offset angle and deactivation flag handed to listeners; the
 * constructor sets all three, and each stays writable.
 */
using UnityEngine;

public class PathOverEventArgs : System.EventArgs
{
    public Vector3 Velocity { get; set; }
    public float OffsetRollAngle { get; set; }
    public bool Deactivated { get; set; }

    public PathOverEventArgs(Vector3 velocity, float offsetRollAngle, bool deactivated)
    {
        this.Deactivated = deactivated;
        this.Velocity = velocity;
        this.OffsetRollAngle = offsetRollAngle;
    }
}
