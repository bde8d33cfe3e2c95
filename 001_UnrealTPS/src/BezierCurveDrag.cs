using System.Collections.Generic;
using UnityEngine;

public class BezierCurveDrag : BezierPointDrag
{
    public BezierCurveController Curva;

    public override void Awake()
    {
        base.Awake();
        // Set after base.Awake so the base setup cannot overwrite it; it marks this handle as
        // dragging the whole object.
        VerticeObjetoEntero = true;
    }
    public void Init(BezierCurveController Curva)
    {
        this.Curva = Curva;
    }

    
}
/// <summary>
/// Value type, so copies taken from a List must be written back for changes to stick.
/// </summary>
[System.Serializable]
public struct Vertex
{
    //El puntode Posicion
    public Vector3 point;
    //Es el punto posocion pero en Local
    public Vector3 Localpoint;
    //Es el vector 2 (crossProduct de la normal) que calcula la normal del vertice del suelo
    public Vector2 normal;
    //Es el quaternion de rotacion hasta el punto de posicion
    public Quaternion NormalGiro;
    public float uCoord;
    //er Vector3 que te dice la direccion entre el vertice B Y A (Solo sale cuando se crea la curva)
    public Vector3 Direction;
    //Es un vector2 que se utiliza para el uv del material de la pared
    public Vector2 UV;
    public Vector3 PuntoLocal(Transform Transformada)
    {
        // Converts point, the world position, through the given transform's world-to-local matrix.
        return Transformada.worldToLocalMatrix.MultiplyPoint3x4(point);
    }
    public Vertex(Vector3 point, Vector3 LocalPoint, Vector2 normal, float uCoord, Quaternion NormalGiro, Vector3 direccion, Vector2 UV)
    {
        this.point = point;
        this.Localpoint = LocalPoint;
        this.normal = normal;
        this.NormalGiro = NormalGiro;
        this.uCoord = uCoord;
        this.Direction = direccion;
        this.UV = UV;
    }

    /// <summary>
    /// Each extreme keeps the first vertex reaching it, since only a strictly lower or higher value
    /// replaces it. An empty list leaves all four outputs at Vector3.zero.
    /// </summary>
    public static void MasAltoBajoDerechaIzquierda(List<Vertex> puntos, out Vector3 PutoMasAlto, out Vector3 PutoMasBajo, out Vector3 PutoMasDerecha, out Vector3 PutoMasIzquierda)
    {
        // These seeds make the first vertex set all four extremes. Example: a single vertex (2, 5,
        // 0) is the highest, lowest, leftmost and rightmost point at once.
        float PuntoMasAlto = float.MinValue;
        float PuntoMasBajo = float.MaxValue;
        float pUnto1 = float.MaxValue;
        float pUnto2 = float.MinValue;
        PutoMasAlto = Vector3.zero;
        PutoMasBajo = Vector3.zero;
        PutoMasDerecha = Vector3.zero;
        PutoMasIzquierda = Vector3.zero;
        int maxIterations = puntos.Count;
        for (int i = 0; i < maxIterations; i++)
        {


            if (puntos[i].point.y < PuntoMasBajo)
            {
                PuntoMasBajo = puntos[i].point.y;
                PutoMasBajo = puntos[i].point;
            }
            if (puntos[i].point.y > PuntoMasAlto)
            {
                PuntoMasAlto = puntos[i].point.y;
                PutoMasAlto = puntos[i].point;
            }

            if (puntos[i].point.x < pUnto1)
            {
                pUnto1 = puntos[i].point.x;
                PutoMasIzquierda = puntos[i].point;
            }
            if (puntos[i].point.x > pUnto2)
            {
                pUnto2 = puntos[i].point.x;
                PutoMasDerecha = puntos[i].point;
            }

        }







    }

    /// <summary>
    /// Reduces the vector extremes to plain coordinates: y for high and low, x for right and left.
    /// An empty list yields 0 for all four.
    /// </summary>
    public static void MasAltoBajoDerechaIzquierda(List<Vertex> puntos, out float PuntoMasAlto, out float PuntoMasBajo, out float PuntoMasDerecha,out float PuntoMasIzquierda)
    {
        Vector3 MasAltoX = Vector3.zero;
        Vector3 MasBajoX = Vector3.zero;
        Vector3 MasDerecha = Vector3.zero;
        Vector3 MasIzquierda = Vector3.zero;
        MasAltoBajoDerechaIzquierda(puntos, out MasAltoX, out MasBajoX, out MasDerecha,out MasIzquierda);
        PuntoMasAlto = MasAltoX.y;
        PuntoMasBajo = MasBajoX.y;
        PuntoMasDerecha = MasDerecha.x;
        PuntoMasIzquierda = MasIzquierda.x;


    }
}
