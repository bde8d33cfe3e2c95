/*
 * Collects polygon vertex positions, added and removed one at a time or taken from a Bézier curve.
 */
using ProBuilder2.Common;
using System.Collections.Generic;
using UnityEngine;

public class PoligonDataPTW
{
    public List<Vector3> Vertices = new List<Vector3>();

    internal bool AddVertice(Vector3 posicion)
    {
        this.Vertices.Add(posicion);

        return true;
    }

    internal void RemoveVertice(Vector3 posiciones)
    {
        // Removes only the first match, compared with Vector3 ==, which Unity treats as
        // approximate.
        int index = this.Vertices.FindIndex(e => e == posiciones);

        if (index != -1)
        {
            this.Vertices.RemoveAt(index);
        }
    }

    internal void FromBezierCurve(BezierCurveController curvaActiva)
    {
        Vertices = curvaActiva.toVector(Vector3.zero, true);

        Transform trans = curvaActiva.transform;
        for (int i = 0, Len = Vertices.Count; i < Len; i++)
        {
            // Points go to world space, then relative to the curve's position: at (10,0,0), scale
            // 2, unrotated, local (1,0,0) becomes (12,0,0) and is stored as (2,0,0).
            Vertices[i] = trans.localToWorldMatrix.MultiplyPoint3x4(Vertices[i]) - trans.position;
        }
    }
}
