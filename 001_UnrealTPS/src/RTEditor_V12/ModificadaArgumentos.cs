// Stand-in for Runtime Transform Gizmos (RTEditor_V12) (author-modified fork; not in the tree): the author's event arguments of the RTEditor_V12 rotation and scale gizmos (one per transformed object), beside
// TraslacionmodificadaArgumentos (Enumeraciones_Estaticos_Interfaces.cs).
using UnityEngine;

public struct RotacionmodificadaArgumentos
{
    public Transform Transformada;
    public Quaternion RotationOLD;
    public Quaternion Rotation;
    public Vector3 PositionOLD;
    public Vector3 Position;
}

public struct EscalaModificadaArgumentos
{
    public Transform Transformada;
    public Vector3 LocalScale_Old;
    public Vector3 LocalScale_new;
    public Vector3 PositionOLD;
    public Vector3 Position;
}
