/*
 * Keeps a static list of wireframe helpers and draws them each time RenderObjects is called. For
 * each entry it first pushes pending vertex colours to its vertex mesh, then branches on the
 * parent's kind: ProBuilder objects draw vertex billboards, run material and collider checks and
 * draw a wireframe overlay; lights only run the parent's render hook; other objects draw vertex
 * billboards and leave the list once their vertex colour is fully transparent. An entry whose
 * drawing throws is removed. Add is ignored while Clonando is true.
 */
using SolvotoCore;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DrawWireFrameAndVertex_Activos
{
    /// <summary>
    /// Registered helpers in drawing order, shared by all callers.
    /// </summary>
    static List<DrawWireFrameAndVertex> Items = new List<DrawWireFrameAndVertex>();

    public static bool Clonando = false;

    public static void RenderObjects()
    {
        for (int i = 0, Len = Items.Count; i < Len; i++)
        {

            try
            {
                // Colours are uploaded when the first colour disagrees with the current vertex
                // colour or with the mesh's stored first colour, or when the dirty flag is set;
                // the flag is cleared here.
                if (Items[i].v_colors[0] != Items[i].VertexColorActual || Items[i].vertexMesh.Color0 != Items[i].v_colors[0] || Items[i].DirtyVertex)
                {
                    Items[i].DirtyVertex = false;
                    Items[i].vertexMesh.colors = Items[i].v_colors;
                    Items[i].vertexMesh.UploadMeshData(false);
                }


                if (Items[i].Padre.esPBObject)
                {
                    if (Items[i].Padre.AssetMesh.Visible)
                    {

                        // SetPass(0) activates the material's first pass for the immediate
                        // DrawMeshNow that follows, drawn with the helper's world transform.
                        Items[i].VertexBillboardMaterial.SetPass(0);
                        Graphics.DrawMeshNow(Items[i].vertexMesh.mesh, Items[i].transform.localToWorldMatrix);


                        ComprobarMaterialesYColliders(Items[i]);
                    }

                    Items[i].Padre.OnRenderObjectPTW();

                    // The overlay is drawn when the parent is selected or its vertex colour
                    // differs from the ProBuilder default.
                    if (Items[i].Padre.Seleccionado || Items[i].VertexColorActual != helperPTW.CintaMain_MeshEditor.VertexColorPBObjectNormal)
                    {
                        Items[i].OverlayMaterial.SetPass(0);
                        Graphics.DrawMeshNow(Items[i].wireframeMesh, Items[i].transform.localToWorldMatrix);
                    }
                }
                else if (Items[i].Padre.EsLUZ)
                {
                    Items[i].Padre.OnRenderObjectPTW();
                }
                else
                {
                    Items[i].VertexBillboardMaterial.SetPass(0);
                    Graphics.DrawMeshNow(Items[i].vertexMesh.mesh, Items[i].transform.localToWorldMatrix);
                    // Forced removal; on success Len is refreshed and the index reset so the loop
                    // stays within the shortened list.
                    if (Items[i].VertexColorActual.a == 0 && Remove(Items[i], true))
                    {
                        Len = Items.Count; i = 0;
                    }
                }
            }
            catch (System.Exception)
            {
                // Any exception drops the current entry and refreshes the count, so that helper is
                // not drawn again.
                if (i >= 0)
                {
                    Items.RemoveAt(i);
                }
                Len = Items.Count;
            }
        }
    }

    private static void ComprobarMaterialesYColliders(DrawWireFrameAndVertex drawWireFrameAndVertex)
    {
        drawWireFrameAndVertex.ComprobarMaterialesYColliders();
    }

    public static void Add(DrawWireFrameAndVertex DrawWireFrameAndVertex)
    {
        if (Clonando)
        {
            return;
        }

        // Only helpers that already hold a vertex mesh with a mesh inside are registered, through
        // AddIfnoExist.
        if (DrawWireFrameAndVertex.vertexMesh != null
            && DrawWireFrameAndVertex.vertexMesh.mesh!=null)
        {
            Items.AddIfnoExist(DrawWireFrameAndVertex);
        }
    }

    public static bool Remove(DrawWireFrameAndVertex DrawWireFrameAndVertex, bool ObligarAEliminar)
    {
        if (DrawWireFrameAndVertex != null)
        {
            // ProBuilder-backed helpers stay registered unless removal is forced; returns whether
            // an entry was removed.
            if (ObligarAEliminar || !DrawWireFrameAndVertex.Padre.esPBObject)
            {
                return Items.Remove(DrawWireFrameAndVertex);
            }
        }
        return false;
    }

    public static void Release()
    {
        Items.Clear();
    }

    internal static void Remove(DrawWireFrameAndVertex drawWireFrameAndVertex)
    {
        // Removes regardless of the parent's kind.
        Items.Remove(drawWireFrameAndVertex);
    }
}
