/*
 * Supplies the edge and face geometry that later code compares by vertex position. EdgePTW is a
 * segment between two Vector3 points, and FacePTW holds one EdgePTW per edge of a ProBuilder face.
 * A FacePTW is built either by converting ProBuilder edges through the object or by looking up
 * their vertex indices in a shared position array. The static helpers and the instance checks then
 * answer whether vertices, edges or whole edge sets match. The exact tests (EsExactamenteIgual,
 * Contienevertice) compare component by component, while SonIguales and ContienePunto use
 * Vector3's operator ==, which Unity makes tolerance-based.
 */
using System.Collections.Generic;
using PorralCore;
using static helperPTW;
using UnityEngine;
using ProBuilder2.Common;
/// <summary>
/// Geometry of one ProBuilder face stored as world or object positions, with no vertex indices, so
/// every later test compares Vector3 values.
/// </summary>
public struct FacePTW
{
    /// <summary>
    /// Always sized to the face's edge count; a slot whose edge could not be built keeps the
    /// default EdgePTW of two zero vectors with IsValid false.
    /// </summary>
    public EdgePTW[] Edges;

    public bool IsValid;
    /// <summary>
    /// Converts each ProBuilder edge through the object and stores only results flagged IsValid,
    /// leaving the other slots at their defaults.
    /// </summary>
    public FacePTW(pb_Object Objeto, ProBuilder2.Common.pb_Face face)
    {
        Edges = new EdgePTW[face.edges.Length];
        IsValid = false;
        int editCount = face.edges.Length;
        for (int i = 0; i < editCount; i++)
        {
            EdgePTW E = new EdgePTW();
            E = Objeto.EdgetoEdgePTW(face.edges[i]);
            if (E.IsValid)
            {
                Edges[i] = E;
            }
        }

    }
    /// <summary>
    /// Resolves each edge's x and y vertex indices against the object's full vertex array, so edge
    /// i runs from VerticesTodoelObjeto[x] to VerticesTodoelObjeto[y].
    /// </summary>
    public FacePTW(Vector3[] VerticesTodoelObjeto, ProBuilder2.Common.pb_Face face)
    {
        Edges = new EdgePTW[face.edges.Length];
        IsValid = false;
        int editCount = face.edges.Length;
        for (int i = 0; i < editCount; i++)
        {
            // A bad index throws, which is logged, and then the loop moves on to the next edge
            // with this slot left at its default.
            try
            {
                EdgePTW E = new EdgePTW();
                E.Inicio = VerticesTodoelObjeto[face.edges[i].x];
                E.Final = VerticesTodoelObjeto[face.edges[i].y];
                Edges[i] = E;
            }
            catch (System.Exception Error)
            {
                DebugPTW.Log("Error en FacePTW: " + Error.Message);
            }

        }

    }
    /// <summary>
    /// Counts how many of the given vertices lie on an edge endpoint, stopping once that count
    /// equals the edge count, and outputs their positions in the vertices array; for example, a
    /// 4-edge face and 5 vertices with matches at 0, 1, 3 and 4 gives indices [0,1,3,4] and true.
    /// </summary>
    internal bool CaraContieneEstosIndices(Vector3[] vertices, Vector3[] VerticesTodoelObjeto, out List<int> indices)
    {
        indices = new List<int>();
        int Count_Edges = Edges.Length;
        int VerticesLength = vertices.Length;
        int EdgesLength = Edges.Length;
        for (int i = 0; i < VerticesLength; i++)
        {
            for (int j = 0; j < EdgesLength; j++)
            {
                if (Edges[j].Contienevertice(vertices[i]))
                {
                    indices.Add(i);
                    // Each matched vertex consumes one unit of the edge count, not a particular
                    // edge, so the same edge can account for several vertices.
                    Count_Edges -= 1;
                    break;
                }
            }
            if (Count_Edges == 0)
                break;
        }
        return Count_Edges == 0;
    }
    /// <summary>
    /// Removes a vertex from a closed loop by merging its incoming and outgoing edges; with edges
    /// A→B, B→C and C→A, removing B drops A→B and replaces B→C with A→C.
    /// </summary>
    internal void EliminarVertice(Vector3 vector3)
    {
        List<EdgePTW> lista = new List<EdgePTW>(Edges);
        int IndexinicioAvalidar = -1;
        EdgePTW FinalAvalidar = new EdgePTW();
        EdgePTW InicialAvalidar = new EdgePTW();
        int Length = Edges.Length;
        for (int i = 0; i < Length; i++)
        {
            // Exact float comparison, so the vertex must match an endpoint bit for bit; if several
            // edges start at it, the last one wins.
            if ((Edges[i].Inicio.x == vector3.x) && (Edges[i].Inicio.y == vector3.y) && (Edges[i].Inicio.z == vector3.z))
            {
                IndexinicioAvalidar = i;
                InicialAvalidar = Edges[i];
            }
            else
      if ((Edges[i].Final.x == vector3.x) && (Edges[i].Final.y == vector3.y) && (Edges[i].Final.z == vector3.z))
            {
                // Edges ending at the vertex are removed from the working list only; Edges itself
                // is not touched until the replacement below.
                FinalAvalidar = Edges[i];
                lista.Remove(Edges[i]);
            }


        }
        // Joins the start of the removed incoming edge to the end of the outgoing edge; it is
        // flagged valid because it is built from two known endpoints.
        EdgePTW Arreglado = new EdgePTW(FinalAvalidar.Inicio, InicialAvalidar.Final);
        Arreglado.IsValid = true;
        // Without an edge starting at the vertex, nothing is written back and the removals made to
        // the list are discarded.
        if (IndexinicioAvalidar != -1)
        {
            // The index is looked up again because removals shift positions; IndexOf uses the
            // struct's default field-wise Equals.
            IndexinicioAvalidar = lista.IndexOf(InicialAvalidar);
            lista[IndexinicioAvalidar] = Arreglado;
            Edges = lista.ToArray();
        }

    }
}
/// <summary>
/// Segment from Inicio to Final; the constructor always leaves IsValid false, and callers set it
/// themselves.
/// </summary>
public struct EdgePTW
{
    public Vector3 Inicio;
    public Vector3 Final;
    public bool IsValid;
    public EdgePTW(Vector3 Inicio, Vector3 Final)
    {
        this.Inicio = Inicio;
        this.Final = Final;
        IsValid = false;
    }
    /// <summary>
    /// Exact component equality in the same direction, or, when PuedeserEdgeInverso is true, also
    /// with the endpoints swapped.
    /// </summary>
    public static bool EsExactamenteIgual(EdgePTW este, EdgePTW otro, bool PuedeserEdgeInverso = false)
    {
        if ((este.Inicio.x == otro.Inicio.x) && (este.Inicio.y == otro.Inicio.y) && (este.Inicio.z == otro.Inicio.z) &&
            (este.Final.x == otro.Final.x) && (este.Final.y == otro.Final.y) && (este.Final.z == otro.Final.z))
        {
            return true;
        }
        else
        {
            if (PuedeserEdgeInverso)
            {
                if ((este.Inicio.x == otro.Final.x) && (este.Inicio.y == otro.Final.y) && (este.Inicio.z == otro.Final.z) &&
            (este.Final.x == otro.Inicio.x) && (este.Final.y == otro.Inicio.y) && (este.Final.z == otro.Inicio.z))
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

    }
    /// <summary>
    /// Compares squared lengths only, so edges of equal length match whatever their direction or
    /// position; for example, (0,0,0)-(3,4,0) and (1,1,1)-(1,6,1) both give 25.
    /// </summary>
    public static bool TienenlaMismaNormalizacion(EdgePTW uno, EdgePTW otro)
    {
        float Magnitud = 0;
        float magnitudOtro = 0;
        Magnitud += Vector3.SqrMagnitude(uno.Inicio - uno.Final);  // x^2 + y^2 + z^2
        magnitudOtro += Vector3.SqrMagnitude(otro.Inicio - otro.Final);  // x^2 + y^2 + z^2
        return Magnitud == magnitudOtro;
    }
    /// <summary>
    /// Set comparison built on SonIguales: in full mode the counts must be equal and every edge in
    /// the array needs a match in the list, while in partial mode a single shared edge is enough.
    /// </summary>
    public static bool TienenlaMismaNormalizacion(EdgePTW[] EdgesTotales_o_Parciales, List<EdgePTW> EdgesPTWCara, bool EdgesParciales)
    {
        if (!EdgesParciales)
        {
            if (EdgesTotales_o_Parciales.Length != EdgesPTWCara.Count)
                return false;
        }
        // Matches are not consumed, so duplicates on one side can all pair with a single edge on
        // the other.
        if (!EdgesParciales)
        {
            int i = 0, count = EdgesTotales_o_Parciales.Length;
            while (i < count)
            {
                int u = 0, CountEdges = EdgesPTWCara.Count;
                bool encontroon = false;
                while (u < CountEdges)
                {
                    if (SonIguales(EdgesTotales_o_Parciales[i], EdgesPTWCara[u]))
                    {
                        encontroon = true;
                        break;
                    }

                    u++;
                }
                if (!encontroon)
                    return false;

                i++;
            }
            return true;
        }
        else
        {
            // Partial mode returns on the first match found, and returns false for an empty array
            // or list.
            int i = 0, count = EdgesTotales_o_Parciales.Length;
            while (i < count)
            {
                int u = 0, CountEdges = EdgesPTWCara.Count;

                while (u < CountEdges)
                {
                    if (SonIguales(EdgesTotales_o_Parciales[i], EdgesPTWCara[u]))
                    {
                        return true;
                    }

                    u++;
                }


                i++;
            }
            return false;
        }

    }
    /// <summary>
    /// Direction-independent equality using Vector3 ==, which accepts small floating-point
    /// differences, unlike EsExactamenteIgual.
    /// </summary>
    public static bool SonIguales(EdgePTW este, EdgePTW otro)
    {
        if ((este.Final == otro.Inicio) && (este.Inicio == otro.Final))
        {
            return true;
        }
        else
        if ((este.Final == otro.Final) && (este.Inicio == otro.Inicio))
        {
            return true;
        }
        else
            return false;

    }
    /// <summary>
    /// True when either endpoint is approximately equal to the point, using the tolerant Vector3 ==
    /// operator.
    /// </summary>
    public static bool ContienePunto(EdgePTW edge, Vector3 punto)
    {
        return (edge.Inicio == punto || edge.Final == punto);
    }

    /// <summary>
    /// Exact counterpart of ContienePunto, comparing each component with float ==.
    /// </summary>
    internal bool Contienevertice(Vector3 vertice)
    {
        bool Igual1, Igual2;
        Igual1 = (Inicio.x == vertice.x) && (Inicio.y == vertice.y) && (Inicio.z == vertice.z);
        Igual2 = (Final.x == vertice.x) && (Final.y == vertice.y) && (Final.z == vertice.z);
        return (Igual1 || Igual2);
    }

    /// <summary>
    /// VertexIndexs is ignored; the call simply forwards to the four-argument overload.
    /// </summary>
    public static bool EdgeContieneEstosIndices(EdgePTW Edge1, Vector3[] verticesSeleccionadosObjeto, Vector3[] VerticesTodoelObjeto, List<int> VertexIndexs, out List<int> Indices)
    {
        return EdgeContieneEstosIndices(Edge1, verticesSeleccionadosObjeto, VerticesTodoelObjeto, out Indices);
    }
    /// <summary>
    /// Succeeds once two of the given vertices lie on the edge's endpoints; for example, the edge
    /// (0,0,0)-(1,0,0) with vertices [(1,0,0),(5,5,5),(0,0,0)] gives indices [0,2] and true.
    /// </summary>
    public static bool EdgeContieneEstosIndices(EdgePTW Edge, Vector3[] vertices, Vector3[] VerticesTodoelObjeto, out List<int> indices)
    {
        indices = new List<int>();
        // Two means one per endpoint, but duplicate positions in vertices can both hit the same
        // endpoint and still reach zero.
        int Count_Edges = 2;
        int j = vertices.Length;
        for (int i = 0; i < j; i++)
        {
            if (Edge.Contienevertice(vertices[i]))
            {
                indices.Add(i);
                Count_Edges -= 1;
            }
            if (Count_Edges == 0)
                break;
        }
        return Count_Edges == 0;
    }
}
/// <summary>
/// Pairs a face index with its own pb_UV settings.
/// </summary>
public class pb_FaceMaetrialPropioPTW
{
    public int indexFace;
    public pb_UV Pb_UV;
}
