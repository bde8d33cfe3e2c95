/*
 * Keeps a shared static list of MeshVertext entries that callers add to, look up by name and
 * remove from, and disposes every entry at once when the scene closes.
 */
using System.Collections.Generic;
using UnityEngine;

public static class helperPTW_SA
{
    internal static List<List<Vector2>> Vectores;

    public static List<MeshVertext> Vertexmeshses = new List<MeshVertext>();
    internal static string assetPath;
    internal static DrawPoligonoPTWObjeto_Controller LLamador0;

    /// <summary>
    /// Entries whose mesh is null are skipped, and nothing stops the same entry being added twice.
    /// </summary>
    public static void AddVertexMesh(MeshVertext Mesh)
    {
        if (Mesh.mesh != null)
        {
            Vertexmeshses.Add(Mesh);
        }
    }

    public static void Dispose()
    {
        int CountTemp = Vertexmeshses.Count;
        for (int i = 0; i < CountTemp; i++)
        {
            Vertexmeshses[i].Dispose();
        }
        Vertexmeshses.Clear();
    }

    public static void RemoveVertexMesh(MeshVertext Mesh)
    {
        Vertexmeshses.Remove(Mesh);
    }

    /// <summary>
    /// Returns the first entry with that name, or the default value when none matches.
    /// </summary>
    public static MeshVertext DameVertexMesh(string Nombre)
    {
        return Vertexmeshses.Find(e => e.name == Nombre);
    }

    internal static void CloseEscena()
    {
        Dispose();
    }
}
