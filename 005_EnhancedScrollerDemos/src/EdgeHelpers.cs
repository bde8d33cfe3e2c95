using System.Collections.Generic;
using UnityEngine;

public static class EdgeHelpers
{
    //  Edge struct storing its two vertex indices and the triangle it belongs to
    public struct Edge
    {
        public int v1, v2, triangleIndex;

        public Edge(int aV1, int aV2, int aIndex)
        {
            v1 = aV1;
            v2 = aV2;
            triangleIndex = aIndex;
        }
    }
    // Getting all edges from the mesh
    // triangles array
    public static List<Edge> GetEdges(int[] aIndices)
    {
        List<Edge> result = new List<Edge>();
        for (int i = 0; i < aIndices.Length; i += 3)
        {
            int v1 = aIndices[i];
            int v2 = aIndices[i + 1];
            int v3 = aIndices[i + 2];
            // Edges follow the winding order, which FindBoundary depends on.
            result.Add(new Edge(v1, v2, i));
            result.Add(new Edge(v2, v3, i));
            result.Add(new Edge(v3, v1, i));
        }
        return result;
    }

    //  Gets the boarder edges
    public static List<Edge> FindBoundary(this List<Edge> aEdges)
    {
        List<Edge> result = new List<Edge>(aEdges);
        for (int i = result.Count - 1; i > 0; i--)
        {
            for (int n = i - 1; n >= 0; n--)
            {
                if (result[i].v1 == result[n].v2 && result[i].v2 == result[n].v1)
                {
                    // shared edge so remove both
                    result.RemoveAt(i);
                    result.RemoveAt(n);
                    // Removing n below i shifts the element that was at i-1 down to i-2. This
                    // decrement plus the loop's keeps that element next to be checked.
                    i--;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Greedy chaining: for each edge, the edge that starts at its end vertex is moved into the
    /// next slot. This assumes one connected loop; with several loops or a gap, later edges stay
    /// unordered.
    /// </summary>
    public static List<Edge> SortEdges(this List<Edge> aEdges)
    {
        List<Edge> result = new List<Edge>(aEdges);
        // Stops two short, because the last edge has nothing after it to pull forward.
        for (int i = 0; i < result.Count - 2; i++)
        {
            Edge E = result[i];
            for (int n = i + 1; n < result.Count; n++)
            {
                Edge a = result[n];
                if (E.v2 == a.v1)
                {
                    // in this case they are already in order so just continoue with the next one
                    if (n == i + 1)
                        break;
                    // if we found a matching edge it needs to be emediatly after the first edge so swap it with the next one
                    result[n] = result[i + 1];
                    result[i + 1] = a;
                    break;
                }
            }
        }
        return result;
    }
}
