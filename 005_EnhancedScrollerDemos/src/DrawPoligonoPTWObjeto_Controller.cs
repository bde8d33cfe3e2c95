/*
 * Wraps one mesh piece of a polygon owned by a parent DrawPoligonPTW_Controller. Init binds the
 * parent and mesh index, wires the MeshFilter and MeshRenderer, and can reset the wireframe
 * helper. Most other methods forward colour, selection and vertex-change messages up to the parent
 * or down to a DrawWireFrameAndVertex component, and return early when the parent's asset is in
 * the game folder. The wireframe helper is fetched lazily from the hierarchy or added disabled, so
 * callers can use it before Init. The piece also owns child objects that draw UV paint meshes and
 * destroys them on request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class DrawPoligonoPTWObjeto_Controller : MonoBehaviour
{
    public DrawPoligonPTW_Controller _Padre;

    public MeshFilter MeshFilter;
    public MeshRenderer MeshRenderer;
    public DrawWireFrameAndVertex _DrawWireFrameAndVertex;
    public List<PaintUVMesh_Controller> PaintUVMesh = new List<PaintUVMesh_Controller>();
    /// <summary>
    /// Index of this piece within the parent, passed along whenever the wireframe helper is given
    /// the parent's mesh.
    /// </summary>
    public int indexMesh;

    public DrawPoligonPTW_Controller Padre { get => _Padre; private set => _Padre = value; }
    public DrawWireFrameAndVertex DrawWireFrameAndVertex
    {
        // Lazily resolves the helper: first from this object or its children, inactive ones
        // included, and only if none exists by adding a new, disabled one to this GameObject.
        get
        {
            if (_DrawWireFrameAndVertex.IsNull())
            {
                _DrawWireFrameAndVertex = GetComponentInChildren<DrawWireFrameAndVertex>(true);
                if (_DrawWireFrameAndVertex.IsNull())
                {
                    _DrawWireFrameAndVertex = gameObject.AddComponent<DrawWireFrameAndVertex>();
                    _DrawWireFrameAndVertex.enabled = false;
                }
            }
            return _DrawWireFrameAndVertex;
        }
        set => _DrawWireFrameAndVertex = value;
    }

    /// <summary>
    /// Tells the parent first, then hands the wireframe the parent's mesh again without resetting
    /// vertex colours.
    /// </summary>
    public void VerticeCambiado_MSG()
    {
        Padre.VerticeCambiado_MSG();
        Update_DrawWireFrameAndVertex(false, indexMesh);
    }

    public void VerticeCambiadoError_MSG(string Mensaje)
    {
        Padre.VerticeCambiadoError_MSG(Mensaje);
    }

    public void Init(DrawPoligonPTW_Controller Padre, int IndexMesh, bool ReiniciarDrawWireFrameAndVertex)
    {
        indexMesh = IndexMesh;
        this.Padre = Padre;

        MeshRenderer = GetComponentInChildren<MeshRenderer>();

        //-----
        if (GetComponentInChildren<MeshFilter>() == null)
        {
            // A MeshFilter is added only when neither this object nor any active child has one;
            // otherwise the existing one is reused.
            MeshFilter = gameObject.AddComponent<MeshFilter>();
        }
        else
        {
            MeshFilter = GetComponentInChildren<MeshFilter>();
        }


        //---------------
        if (Padre.esPBObject)
        {
            // For ProBuilder objects the filter shows the parent's pb_Object mesh and takes its
            // name, and the parent's MeshPTW is initialised from that same object before the
            // wireframe below reads it.
            MeshFilter.name = Padre.m_Mesh.msh.name;
            MeshFilter.mesh = Padre.m_Mesh.msh;
            Padre.MeshPTW.MeshInit(Padre.m_Mesh);
        }

        if (ReiniciarDrawWireFrameAndVertex && this.DrawWireFrameAndVertex != null)
        {
            // Drops the previous wireframe mesh, then hands the helper the parent's MeshPTW with
            // vertex colours reset; the helper is left disabled.
            this.DrawWireFrameAndVertex.wireframeMesh = null;
            this.DrawWireFrameAndVertex.SetMesh(Padre.MeshPTW, true, Padre, IndexMesh);
            this.DrawWireFrameAndVertex.enabled = false;
        }
    }

    //---------------
    public void SetwireframeMeshColors(Color ColorWireframe)
    {
        // Game-folder assets keep their wireframe colour unchanged.
        if (Padre.AssetMesh.IsGameFolder)
        {
            return;
        }

        if (this.DrawWireFrameAndVertex != null)
            this.DrawWireFrameAndVertex.SetwireframeMeshColors(ColorWireframe);
    }

    public void SetVertexMeshColors(Color ColorVertices)
    {
        if (Padre.AssetMesh.IsGameFolder)
        {
            return;
        }

        if (this.DrawWireFrameAndVertex != null)
            this.DrawWireFrameAndVertex.SetvertexColors(ColorVertices);
    }

    //---------------
    public void Update_DrawWireFrameAndVertex(bool ResetVertexColors, int IndexMesh)
    {
        // Skipped with no parent or for game-folder assets; otherwise the helper gets the parent's
        // MeshPTW and the given index, being added disabled first when the property reports null.
        if (Padre == null || Padre.AssetMesh.IsGameFolder)
        {
            return;
        }

        if (DrawWireFrameAndVertex == null)
        {
            DrawWireFrameAndVertex = gameObject.AddComponent<DrawWireFrameAndVertex>();
            DrawWireFrameAndVertex.SetMesh(Padre.MeshPTW, ResetVertexColors, Padre, IndexMesh);
            DrawWireFrameAndVertex.enabled = false;
        }
        else
        {
            DrawWireFrameAndVertex.SetMesh(Padre.MeshPTW, ResetVertexColors, Padre, IndexMesh);
        }

        // On a reset, wireframe and vertex colours return to the editor defaults, which differ by
        // whether the parent is a ProBuilder object.
        if (ResetVertexColors)
        {
            DrawWireFrameAndVertex.SetALLColors(helperPTW.CintaMain_MeshEditor.WireFrimeColor(Padre.esPBObject), helperPTW.CintaMain_MeshEditor.VertexColor(Padre.esPBObject));
        }
    }

    internal void DesmarcarTodosLosvertices()
    {
        if (Padre.AssetMesh.IsGameFolder)
        {
            return;
        }

        // Only while the parent allows editing: vertices take the parent's normal colour and the
        // wireframe its default.
        if (Padre.EnabledToModify && DrawWireFrameAndVertex != null)
        {
            DrawWireFrameAndVertex.SetALLColors(helperPTW.CintaMain_MeshEditor.WireFrimeColor(Padre.esPBObject), Padre.ColorVerticesNormales);
        }
    }

    internal void MarcarTodosLosvertices(int IndexMesh)
    {
        if (Padre.AssetMesh.IsGameFolder)
        {
            return;
        }

        // Passes the stored indexMesh and the parent's selected-vertex colour.
        MarcarTodosLosvertices(indexMesh, Padre.ColorVerticesSeleccionado);
    }

    internal void MarcarTodosLosvertices(int IndexMesh, Color Color)
    {
        if (Padre.AssetMesh.IsGameFolder)
        {
            return;
        }

        // Editing must be enabled; a missing helper is set up with colours reset, then the
        // wireframe takes the selected colour and the vertices the given one.
        if (Padre.EnabledToModify)
        {
            if (DrawWireFrameAndVertex == null)
            {
                this.Update_DrawWireFrameAndVertex(true, IndexMesh);
            }
            DrawWireFrameAndVertex.SetALLColors(helperPTW.CintaMain_MeshEditor.WireFrimeColorSelected, Color);
        }
    }


    public void SeleccionarVertice(Vector3 Vertice)
    {
        if (Padre.AssetMesh.IsGameFolder)
        {
            return;
        }

        // Selection is handed to the parent by vertex position, not by index.
        Padre.SeleccionarVertice(Vertice);
    }

    public void DesSeleccionarVertice(Vector3 Vertice)
    {
        if (Padre.AssetMesh.IsGameFolder)
        {
            return;
        }

        Padre.DesSeleccionarVertice(Vertice);
    }

    internal void BloquearObjetoSeleccion(bool valor)
    {
    }

    internal void DrawWireFrameAndVertexSetVertexSelected(List<int> vIndex,
                                                            Color colorVerticesNormales,
                                                            Color colorVerticesSeleccionado,
                                                            bool v)
    {
        // This has no game-folder check; it only needs editing enabled and a helper, then
        // recolours the listed vertex indices.
        if (Padre.EnabledToModify && DrawWireFrameAndVertex != null)
        {
            DrawWireFrameAndVertex.SetVertexSelected(vIndex, colorVerticesNormales, colorVerticesSeleccionado, v);
        }
    }

    internal void DrawWireFrameAndVertexSetALLColors(Color wireFrimeColor,
                                                     Color colorVerticesNormales,
                                                     int IndexMesh)
    {
        if (Padre.AssetMesh.IsGameFolder)
        {
            return;
        }

        // A missing helper is created with colours reset before the given colours are applied.
        if (DrawWireFrameAndVertex == null)
        {
            Update_DrawWireFrameAndVertex(true, IndexMesh);
        }
        DrawWireFrameAndVertex.SetALLColors(wireFrimeColor, colorVerticesNormales);
    }

    internal void DestroyMeshPaintUV()
    {
        // Destroys each paint object through its controller while iterating a copy, then empties
        // the list; Unity removes the objects at the end of the frame.
        var Array = PaintUVMesh.ToArray();
        for (int i = 0, Len = Array.Length; i < Len; i++)
        {
            Array[i].destroy();
        }
        PaintUVMesh.Clear();
    }

    internal void AddMeshPaintUV(Mesh mesh, Material PaintMaterialUV)
    {
        // Only when the editor's MeshPaint flag is set; the child gets an identity local transform
        // so its mesh lies over this object's, and is named after the material, e.g. "Brush" gives
        // "MeshPaintUV_Brush".
        if (helperPTW.CintaMain_MeshEditor.MeshPaint)
        {
            var GO = new GameObject();
            GO.transform.SetParent(gameObject.transform);
            GO.transform.localPosition = Vector3.zero;
            GO.transform.localRotation = Quaternion.identity;
            GO.transform.localScale = Vector3.one;

            var render = GO.AddComponent<MeshFilter>();
            render.mesh = mesh;

            var Meshrenderer = GO.AddComponent<MeshRenderer>();
            Meshrenderer.material = PaintMaterialUV;
            PaintUVMesh.Add(GO.AddComponent<PaintUVMesh_Controller>());
            GO.name = "MeshPaintUV_" + PaintMaterialUV.name;
        }
    }

    internal List<Renderer> Renderes()
    {
        // Collects every active Renderer on this object and its children, paint-UV children
        // included.
        return new List<Renderer>(GetComponentsInChildren<Renderer>());
    }

    internal void Visible(bool value)
    {
        if (MeshRenderer != null)
        {
            // Hiding also sets vertex colours to fully transparent, unless the asset is in the
            // game folder; nothing happens without a MeshRenderer.
            if (!value)
            {
                this.SetVertexMeshColors(Color.clear);
            }
            MeshRenderer.enabled = value;
        }
    }
}
