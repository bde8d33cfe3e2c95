// The author's own code, missing from the tree, written from its caller (CintaMain_MeshEditor.OpcionesSeleccionYGizmo,
// SelectFacesFromVertex): the piece of DrawPoligonPTW_Controller that picks an object's faces from
// the selected vertices. Face (CarasDesdeVerticesPTW) finds the faces the vertices cover and selects
// them; FaceSelecciona holds them, FaceColicion the already selected faces the vertices touch, and
// CarasSeleccionadasIndex what was done with each face (0 selected). With several objects, the
// objects whose picked faces win keep their selection and the others drop theirs
// (SetDeselectedFacespb_PTW).
using System.Collections;
using System.Collections.Generic;
using ProBuilder2.Common;
using UnityEngine;

public partial class DrawPoligonPTW_Controller : MonoBehaviour
{
    /// <summary>Las caras de este objeto que cubren los vértices seleccionados (Face.SetSelectedFacesPTW).</summary>
    public List<pb_Face> FaceSelecciona = new List<pb_Face>();
    /// <summary>Las caras ya seleccionadas de este objeto que tocan algún vértice seleccionado.</summary>
    public List<pb_Face> FaceColicion = new List<pb_Face>();
    /// <summary>Cada cara seleccionada desde vértices con lo que se hizo con ella (0: seleccionada).</summary>
    public Dictionary<pb_Face, int> CarasSeleccionadasIndex = new Dictionary<pb_Face, int>();
    /// <summary>Seleccionar una cara de este objeto quita la selección de caras de los demás objetos.</summary>
    public bool SeleccionarCaraEliminarLasDeOtrosObjetos = true;

    private CarasDesdeVerticesPTW _Face;
    /// <summary>La selección de caras desde vértices de este objeto.</summary>
    public CarasDesdeVerticesPTW Face
    {
        get
        {
            if (_Face == null) _Face = new CarasDesdeVerticesPTW(this);
            return _Face;
        }
    }
}

/// <summary>
/// Picks the faces of one editable object from selected vertex gizmos. A face is picked when all its
/// vertices are selected, or, selecting by surface, when any of them is.
/// </summary>
public class CarasDesdeVerticesPTW
{
    public DrawPoligonPTW_Controller Padre;

    public CarasDesdeVerticesPTW(DrawPoligonPTW_Controller Padre)
    {
        this.Padre = Padre;
    }

    /// <summary>
    /// Fills FaceSelecciona and FaceColicion from the vertices of this object among Vertices and
    /// selects the picked faces (only added, never toggled). Each vertex remembers the faces it
    /// picked (CasaSeleccionada). FromDragStart forgets what earlier picks recorded.
    /// </summary>
    public void SetSelectedFacesPTW(VerticeGizmoPTW[] Vertices, bool SelectFacesBySurfaceVertex, bool FromDragStart)
    {
        Padre.FaceSelecciona.Clear();
        Padre.FaceColicion.Clear();
        if (FromDragStart) Padre.CarasSeleccionadasIndex.Clear();
        if (Padre.m_Mesh == null || Vertices == null) return;

        List<VerticeGizmoPTW> Mios = new List<VerticeGizmoPTW>();
        HashSet<int> Indices = new HashSet<int>();
        for (int i = 0; i < Vertices.Length; i++)
        {
            if (Vertices[i] == null || Vertices[i].Padre != Padre) continue;
            Mios.Add(Vertices[i]);
            int[] indexs = Vertices[i].Indexs();
            for (int j = 0; j < indexs.Length; j++) Indices.Add(indexs[j]);
        }
        if (Indices.Count == 0) return;

        pb_Face[] Caras = Padre.m_Mesh.faces;
        for (int c = 0; c < Caras.Length; c++)
        {
            int[] Distintos = Caras[c].distinctIndices;
            int Dentro = 0;
            for (int d = 0; d < Distintos.Length; d++)
            {
                if (Indices.Contains(Distintos[d])) Dentro++;
            }
            if (Dentro == 0) continue;
            if (Padre.CarasSeleccionadas.Contains(Caras[c])) Padre.FaceColicion.Add(Caras[c]);
            if (SelectFacesBySurfaceVertex || Dentro == Distintos.Length)
            {
                Padre.FaceSelecciona.Add(Caras[c]);
                for (int v = 0; v < Mios.Count; v++)
                {
                    if (System.Array.Exists(Mios[v].Indexs(), e => System.Array.IndexOf(Distintos, e) != -1))
                    {
                        Mios[v].CasaSeleccionada.Add(Caras[c]);
                        Mios[v].CasaSeleccionadaPadreController.Add(Padre);
                        Mios[v].SeleccionadoComoPartedeUnaCara = true;
                    }
                }
            }
        }

        for (int i = 0; i < Padre.FaceSelecciona.Count; i++)
        {
            Padre.AddorRemoveCaraSelection(Padre.FaceSelecciona[i], false, false, true);
            Padre.CarasSeleccionadasIndex[Padre.FaceSelecciona[i]] = 0;
        }
    }

    /// <summary>
    /// The objects in Conservar keep their selected faces; every other object of the editor drops
    /// its own. With Conservar empty nothing changes.
    /// </summary>
    public IEnumerator SetDeselectedFacespb_PTW(List<DrawPoligonPTW_Controller> Conservar)
    {
        if (Conservar == null || Conservar.Count == 0) yield break;
        List<DrawPoligonPTW_Controller> Objetos = helperPTW.CintaMain_MeshEditor.Objetos;
        for (int i = 0; i < Objetos.Count; i++)
        {
            if (Conservar.Contains(Objetos[i]) || Objetos[i].CarasSeleccionadas.Count == 0) continue;
            Objetos[i].ClearSelectedCaras(false);
            Objetos[i].CarasSeleccionadasIndex.Clear();
        }
        yield return null;
    }
}
