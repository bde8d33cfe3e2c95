// The author's own code, missing from the tree: more of DrawPoligonPTW_Controller that the editor
// (CintaMain_MeshEditor, the layers tree, the virtual cameras) calls and no piece declares, written from
// those callers and the pieces beside it: the face and edge under the mouse, the edges picked by a
// rectangle of vertices, flipping and extruding faces, the ancestor/environment checks, reparenting and
// the parent data of version-0 files.
using System.Collections.Generic;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using UnityEngine;

public partial class DrawPoligonPTW_Controller : MonoBehaviour
{
    /// <summary>Nadie escucha el cambio de nombre del objeto.</summary>
    public bool NombreCambiadoEsnull
    {
        get { return NombreCambiado == null; }
    }

    /// <summary>El objeto es el entorno de la escena (cielo, luz, mar...).</summary>
    public bool EsEnviroment
    {
        get
        {
            return AssetMesh != null && AssetMesh.Asset != null && AssetMesh.Asset.TipoGameObject == TipoGameObject.Enviroment;
        }
    }

    /// <summary>
    /// Algún antepasado del objeto (padre, abuelo...) está seleccionado: lo que se haga con él
    /// (mover, clonar) ya arrastra a este.
    /// </summary>
    public bool AncestroSeleccionado
    {
        get
        {
            AssetMesh Padre = AssetMesh != null ? AssetMesh.PadreAsset : null;
            int guarda = 0;
            while (Padre != null && guarda++ < 1000)
            {
                if (!MethodExtenders.IsNull(Padre.Controller) && Padre.Controller.Seleccionado)
                {
                    return true;
                }
                Padre = Padre.PadreAsset;
            }
            return false;
        }
    }

    /// <summary>
    /// La cara del pb_Object que toca el rayo (null si no hay); queda como la cara resaltada bajo el
    /// ratón. Index es su índice en las caras (-1 si no hay).
    /// </summary>
    internal pb_Face UpdateFaceOver(RaycastHit hit, out int Index)
    {
        Index = -1;
        if (m_Mesh == null)
        {
            nearest_Face = null;
            return null;
        }
        nearest_Face = m_Mesh.FaceOver(hit, out Index);
        return nearest_Face;
    }

    /// <summary>
    /// La arista más cercana al punto (en mundo) queda como la resaltada bajo el ratón; sin arista,
    /// Edge es (-1, -1).
    /// </summary>
    internal void UpdateEdgeOver(Vector3 Punto, out pb_Edge Edge)
    {
        if (m_Mesh != null && m_Mesh.EdgeOver(Punto, out Edge))
        {
            nearest_Edge = Edge;
            return;
        }
        Edge = new pb_Edge(-1, -1);
        NearestedegeClear();
    }

    /// <summary>
    /// Selección de aristas por rectángulo: quedan seleccionadas las aristas del objeto cuyos dos
    /// extremos están entre los vértices seleccionados. Devuelve la última arista añadida ((-1, -1) si
    /// ninguna) y en Objeto este controlador cuando ha seleccionado alguna.
    /// </summary>
    internal pb_Edge AddorRemoveAllEdges(ref List<VerticeGizmoPTW> verticesSeleccionados, out DrawPoligonPTW_Controller Objeto)
    {
        Objeto = null;
        pb_Edge Ultima = new pb_Edge(-1, -1);
        EdgesSeleccionados.Clear();
        if (m_Mesh == null || verticesSeleccionados == null)
        {
            return Ultima;
        }
        HashSet<int> Indices = new HashSet<int>();
        int count = verticesSeleccionados.Count;
        for (int i = 0; i < count; i++)
        {
            VerticeGizmoPTW V = verticesSeleccionados[i];
            if (V == null || V.Padre != this || V.VerticeDataIndex == -1) continue;
            int[] idx = V.Indexs();
            for (int j = 0; j < idx.Length; j++) Indices.Add(idx[j]);
        }
        if (Indices.Count < 2)
        {
            return Ultima;
        }
        int[] grupo = GruposCompartidos();
        HashSet<long> Vistas = new HashSet<long>();
        pb_Face[] caras = m_Mesh.faces;
        for (int f = 0; f < caras.Length; f++)
        {
            pb_Edge[] es = caras[f].edges;
            for (int e = 0; e < es.Length; e++)
            {
                if (!Indices.Contains(es[e].x) || !Indices.Contains(es[e].y)) continue;
                if (!Vistas.Add(ClaveArista(grupo, es[e]))) continue;
                EdgesSeleccionados.Add(es[e]);
                Ultima = es[e];
            }
        }
        if (EdgesSeleccionados.Count > 0)
        {
            Objeto = this;
        }
        return Ultima;
    }

    /// <summary>Da la vuelta a todas las caras del objeto (la normal pasa al otro lado).</summary>
    internal void FlipAllFaces()
    {
        if (m_Mesh == null)
        {
            return;
        }
        RegitrarUndo(TipoUndoMesh.Completo);
        ClearSelectedCaras();
        m_Mesh.FlipFaces(m_Mesh.faces);
        RefreshNew(true);
        Update_DrawWireFrameAndVertex(true);
    }

    /// <summary>Da la vuelta a las caras seleccionadas; siguen seleccionadas después.</summary>
    internal void FlipSelectedFaces()
    {
        if (m_Mesh == null || CarasSeleccionadas.Count == 0)
        {
            return;
        }
        RegitrarUndo(TipoUndoMesh.Completo);
        List<pb_Face> Nuevas = m_Mesh.FlipFaces(CarasSeleccionadas.FindAll(c => c != null).ToArray());
        CarasSeleccionadas.Clear();
        if (Nuevas != null)
        {
            CarasSeleccionadas.AddRange(Nuevas.FindAll(c => c != null));
        }
        RefreshNew(true);
        SelectVerticesDeCarasSeleccionadas();
    }

    /// <summary>
    /// Extruye las caras seleccionadas la distancia dada a lo largo de su normal (juntas: las caras
    /// vecinas siguen unidas), con paredes en el borde. Las caras siguen seleccionadas en su nuevo
    /// sitio.
    /// </summary>
    internal void ExtrudeCarasSeleccionadas(float Distancia)
    {
        if (m_Mesh == null || CarasSeleccionadas.Count == 0)
        {
            return;
        }
        RegitrarUndo(TipoUndoMesh.Completo);
        pb_Face[] Paredes;
        m_Mesh.Extrude(CarasSeleccionadas.FindAll(c => c != null).ToArray(), Distancia, true, out Paredes);
        RefreshNew(true);
        Update_DrawWireFrameAndVertex(true);
        SelectVerticesDeCarasSeleccionadas();
    }

    /// <summary>
    /// Cuelga el objeto de otro en la escena (su transformada pasa a ser hija de la del padre,
    /// conservando la posición en el mundo); sin padre, de la raíz del editor.
    /// </summary>
    internal void SetParent(Asset Padre)
    {
        Transform NuevoPadre = null;
        if (Padre != null && Padre.DrawPoligonPTW_Controller != null)
        {
            NuevoPadre = Padre.DrawPoligonPTW_Controller.transform;
        }
        else if (helperPTW.CintaMain_MeshEditor != null && helperPTW.CintaMain_MeshEditor.RootObject != null)
        {
            NuevoPadre = helperPTW.CintaMain_MeshEditor.RootObject.transform;
        }
        if (NuevoPadre != null && NuevoPadre != transform)
        {
            transform.SetParent(NuevoPadre, true);
        }
    }

    /// <summary>
    /// Ficheros de la versión 0: el padre se guardaba solo en la jerarquía de la escena, así que se
    /// rehace desde ella (el primer antepasado que es un objeto del editor pasa a ser su padre).
    /// </summary>
    internal void UpdateParentFicheros_V0()
    {
        if (AssetMesh == null || AssetMesh.PadreAsset != null)
        {
            return;
        }
        Transform T = transform.parent;
        while (T != null)
        {
            DrawPoligonPTW_Controller Padre = T.GetComponent<DrawPoligonPTW_Controller>();
            if (Padre != null && Padre != this && Padre.AssetMesh != null)
            {
                Padre.AssetMesh.AddHijo(AssetMesh);
                return;
            }
            T = T.parent;
        }
    }
}
