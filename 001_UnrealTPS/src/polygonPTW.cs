/*
 * Stores Vertex lists as numbered paths, creating each path when its first point arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class polygonPTW 
{
    public List<List<Vertex>> Paths = new List<List<Vertex>>();
    public int pathCount { get => Paths.Count; }
    public Vector3 offset = Vector2.zero;

    internal Vertex[] GetPath(int i)
    {
        return Paths[i].ToArray();
    }

    public void AddPoint(int pathindex, Vertex punto)
    {
        // Appends only one list per call, so pathindex may be at most pathCount.
        if (Paths.Count <= pathindex)
            Paths.Add(new List<Vertex>());
        Paths[pathindex].Add(punto);
    }

    public void ModifyPoint(int path, int puntoindex, Vertex nuevovalor)
    {
        Paths[path][puntoindex] = nuevovalor;
    }
}
