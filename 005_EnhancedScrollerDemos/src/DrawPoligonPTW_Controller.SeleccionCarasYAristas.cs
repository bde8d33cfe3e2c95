// The author's own code, missing from the tree: the piece of DrawPoligonPTW_Controller that its other
// pieces and the editor call but no piece declares, written from those callers and the pieces beside
// it: the mesh refresh after an edit (RefreshNew), the face and edge selection (add/remove, loops and
// rings, the overlay of the selected faces, the vertices of the selected faces or edges), face
// deletion, the UVs of re-materialed faces, the pivot rotation check, the object's lights, the
// default path, the type-specific XML and the small flags (EsAnimationMesh, DrawGizmosEnabled).
using System.Collections.Generic;
using System.Text;
using PorralCore;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using UnityEngine;

public partial class DrawPoligonPTW_Controller : MonoBehaviour
{
    #region Refresco de la malla

    /// <summary>
    /// Rehace la malla de Unity desde los datos del pb_Object después de una edición (las UVs pintadas
    /// se conservan), actualiza colliders y marca la caché de vértices en mundo como sucia.
    /// Con RefrescarVerticesRealesGizmo se reconstruyen los gizmos de los vértices (la topología ha
    /// cambiado o se han movido); con RefreshUVtotales se reproyectan las UVs de todas las caras.
    /// Los objetos sin pb_Object (rokuro, booleanos) solo marcan la malla sucia.
    /// </summary>
    public void RefreshNew(bool RefrescarVerticesRealesGizmo = false, bool RefreshUVtotales = false)
    {
        MeshPTW.dirty = true;
        if (m_Mesh == null)
        {
            return;
        }
        m_Mesh.RefreshAll(RefreshMask.All, RefreshUVtotales, true, GenerarUVpintarRealTime);
        numvertices0 = MeshPTW.vertexCount;
        if (RefrescarVerticesRealesGizmo)
        {
            Refresh_VerticesRealesGizmos();
        }
        if (CarasSeleccionadas.Count > 0)
        {
            MakeSelectedMesh(CarasSeleccionadas.FindAll(c => System.Array.IndexOf(m_Mesh.faces, c) != -1));
        }
    }

    /// <summary>
    /// Reproyecta las UVs de las caras a las que se les ha cambiado el material o el grupo de
    /// textura, y sube el resultado a la malla.
    /// </summary>
    internal void RefreshUV_CarasConMateriales(List<pb_Face> Caras)
    {
        if (m_Mesh == null || Caras == null || Caras.Count == 0)
        {
            return;
        }
        List<pb_Face> Proyectar = new List<pb_Face>();
        int count = Caras.Count;
        for (int i = 0; i < count; i++)
        {
            if (Caras[i] != null && !Caras[i].manualUV)
            {
                Proyectar.Add(Caras[i]);
            }
        }
        m_Mesh.RefreshUV(Proyectar);
        m_Mesh.ToMesh();
        m_Mesh.Refresh(RefreshMask.UV | RefreshMask.Tangents);
        MeshPTW.dirty = true;
    }

    #endregion

    #region Seleccion de caras

    /// <summary>
    /// Vacía la selección de caras y oculta su malla resaltada. Con DeseleccionarVertices también
    /// se sueltan los vértices que estaban seleccionados por pertenecer a esas caras.
    /// </summary>
    internal void ClearSelectedCaras(bool DeseleccionarVertices = true)
    {
        CarasSeleccionadas.Clear();
        CarasSeleccionadasMeshVisible(false);
        if (DeseleccionarVertices)
        {
            ClearVerticesSeleccionados(true);
            Update_DrawWireFrameAndVertex(true);
        }
    }

    /// <summary>
    /// Añade la cara a la selección, o la quita si ya estaba. Con FaceLoop o FaceRing se trata todo
    /// el bucle o anillo de caras (mallas de cuadriláteros) que pasa por ella. SoloAnadir (pasar el
    /// ratón en modo superficie) nunca quita. SeleccionarPorSuperficie añade además las caras
    /// vecinas que están en el mismo plano. Devuelve true cuando se ha añadido alguna cara.
    /// </summary>
    internal bool AddorRemoveCaraSelection(pb_Face Cara, bool FaceLoop, bool FaceRing, bool SoloAnadir, bool SeleccionarPorSuperficie = false)
    {
        if (Cara == null || m_Mesh == null)
        {
            return false;
        }

        List<pb_Face> Caras;
        if (FaceLoop)
        {
            Caras = CarasBucle(Cara, 0);
        }
        else if (FaceRing)
        {
            Caras = CarasBucle(Cara, 1);
        }
        else if (SeleccionarPorSuperficie)
        {
            Caras = CarasCoplanares(Cara);
        }
        else
        {
            Caras = new List<pb_Face> { Cara };
        }

        bool Anadida = false;
        if (CarasSeleccionadas.Contains(Cara))
        {
            if (SoloAnadir)
            {
                return false;
            }
            int count = Caras.Count;
            for (int i = 0; i < count; i++)
            {
                if (CarasSeleccionadas.Remove(Caras[i]))
                {
                    List<VerticeGizmoPTW> vertices = VerticesDeCara(Caras[i]);
                    for (int v = 0; v < vertices.Count; v++)
                    {
                        if (VerticesSeleccionadosRemove(vertices[v], false))
                        {
                            VerticesSeleccionadosGameObjects.Remove(vertices[v].gameObject);
                        }
                    }
                }
            }
        }
        else
        {
            int count = Caras.Count;
            for (int i = 0; i < count; i++)
            {
                if (!CarasSeleccionadas.Contains(Caras[i]))
                {
                    CarasSeleccionadas.Add(Caras[i]);
                    Anadida = true;
                }
            }
        }
        MakeSelectedMesh(CarasSeleccionadas);
        return Anadida;
    }

    /// <summary>
    /// Selecciona (gizmos y lista de GameObjects) los vértices de las caras seleccionadas; los que
    /// ya no pertenecen a ninguna cara seleccionada se sueltan.
    /// </summary>
    internal void SelectVerticesDeCarasSeleccionadas()
    {
        List<VerticeGizmoPTW> Vertices = new List<VerticeGizmoPTW>();
        int count = CarasSeleccionadas.Count;
        for (int i = 0; i < count; i++)
        {
            if (CarasSeleccionadas[i] == null) continue;
            List<VerticeGizmoPTW> VerticesCara = VerticesDeCara(CarasSeleccionadas[i]);
            for (int v = 0; v < VerticesCara.Count; v++)
            {
                Vertices.AddIfnoExist(VerticesCara[v]);
            }
        }
        SeleccionarSoloVertices(Vertices);
    }

    /// <summary>
    /// La malla resaltada de las caras seleccionadas (se dibuja encima del objeto); sin caras se oculta.
    /// </summary>
    internal void MakeSelectedMesh(List<pb_Face> Caras)
    {
        if (MeshfilterCarasSeleccionadas == null || m_Mesh == null)
        {
            return;
        }
        if (Caras == null || Caras.Count == 0)
        {
            CarasSeleccionadasMeshVisible(false);
            return;
        }
        List<pb_Face> Validas = Caras.FindAll(c => c != null);
        MeshfilterCarasSeleccionadas.sharedMesh = m_Mesh.MakeFaceMesh(Validas);
        Transform T = MeshfilterCarasSeleccionadas.transform;
        Transform Origen = m_Mesh.transform;
        T.SetPositionAndRotation(Origen.position, Origen.rotation);
        Vector3 Escala = Origen.lossyScale;
        if (T.parent != null)
        {
            Vector3 EscalaPadre = T.parent.lossyScale;
            Escala = new Vector3(EscalaPadre.x != 0 ? Escala.x / EscalaPadre.x : Escala.x, EscalaPadre.y != 0 ? Escala.y / EscalaPadre.y : Escala.y, EscalaPadre.z != 0 ? Escala.z / EscalaPadre.z : Escala.z);
        }
        T.localScale = Escala;
        CarasSeleccionadasMeshVisible(true);
    }

    /// <summary>
    /// Borra la cara (y su cara invertida, si la tiene) del pb_Object. La cara deja de estar
    /// seleccionada.
    /// </summary>
    internal void DeleteFace(pb_Face Cara, bool CrearCarasInternas)
    {
        if (m_Mesh == null || Cara == null)
        {
            return;
        }
        m_Mesh.EliminarCara(Cara, CrearCarasInternas);
        MeshPTW.dirty = true;
    }

    #endregion

    #region Seleccion de aristas

    /// <summary>
    /// Vacía la selección de aristas; con DeseleccionarVertices también sus vértices.
    /// </summary>
    internal void ClearSelectedEdges(bool DeseleccionarVertices = true)
    {
        EdgesSeleccionados.Clear();
        NearestedegeClear();
        if (DeseleccionarVertices)
        {
            ClearVerticesSeleccionados(true);
            Update_DrawWireFrameAndVertex(true);
        }
    }

    /// <summary>
    /// Añade la arista a la selección, o la quita si ya estaba (en cualquier sentido).
    /// Devuelve true cuando la arista queda seleccionada.
    /// </summary>
    internal bool AddorRemoveEdge(pb_Edge Edge)
    {
        if (Edge.x < 0 || Edge.y < 0)
        {
            return false;
        }
        int index = EdgesSeleccionados.IndexOf(Edge);
        if (index != -1)
        {
            EdgesSeleccionados.RemoveAt(index);
            return false;
        }
        EdgesSeleccionados.Add(Edge);
        return true;
    }

    /// <summary>
    /// Selecciona los vértices de los extremos de las aristas seleccionadas; el resto se suelta.
    /// </summary>
    internal void SelectVerticesEdgesSeleccionados()
    {
        Dictionary<int, VerticeGizmoPTW> Mapa = MapaVerticesGizmo();
        List<VerticeGizmoPTW> Vertices = new List<VerticeGizmoPTW>();
        int count = EdgesSeleccionados.Count;
        for (int i = 0; i < count; i++)
        {
            VerticeGizmoPTW V;
            if (Mapa.TryGetValue(EdgesSeleccionados[i].x, out V)) Vertices.AddIfnoExist(V);
            if (Mapa.TryGetValue(EdgesSeleccionados[i].y, out V)) Vertices.AddIfnoExist(V);
        }
        SeleccionarSoloVertices(Vertices);
    }

    #endregion

    #region Ayudas de seleccion

    /// <summary>Índice real de vértice → su gizmo (un gizmo agrupa los vértices coincidentes).</summary>
    private Dictionary<int, VerticeGizmoPTW> MapaVerticesGizmo()
    {
        Dictionary<int, VerticeGizmoPTW> Mapa = new Dictionary<int, VerticeGizmoPTW>();
        int count = VerticesGizmo.Count;
        for (int i = 0; i < count; i++)
        {
            if (VerticesGizmo[i] == null || VerticesGizmo[i].VerticeDataIndex == -1) continue;
            int[] indices = VerticesGizmo[i].Indexs();
            if (indices == null) continue;
            for (int j = 0; j < indices.Length; j++)
            {
                if (!Mapa.ContainsKey(indices[j])) Mapa.Add(indices[j], VerticesGizmo[i]);
            }
        }
        return Mapa;
    }

    /// <summary>Los gizmos de los vértices de una cara, una vez cada uno.</summary>
    private List<VerticeGizmoPTW> VerticesDeCara(pb_Face Cara)
    {
        Dictionary<int, VerticeGizmoPTW> Mapa = MapaVerticesGizmo();
        List<VerticeGizmoPTW> Resultado = new List<VerticeGizmoPTW>();
        int[] indices = Cara.distinctIndices;
        for (int i = 0; i < indices.Length; i++)
        {
            VerticeGizmoPTW V;
            if (Mapa.TryGetValue(indices[i], out V)) Resultado.AddIfnoExist(V);
        }
        return Resultado;
    }

    /// <summary>
    /// Deja seleccionados exactamente estos vértices: los demás se sueltan, los nuevos se añaden,
    /// y la lista de GameObjects que el editor pasa a su selección queda igual.
    /// </summary>
    private void SeleccionarSoloVertices(List<VerticeGizmoPTW> Vertices)
    {
        for (int i = VerticesSeleccionados.Count - 1; i >= 0; i--)
        {
            VerticeGizmoPTW V = VerticesSeleccionados[i];
            if (!Vertices.Contains(V))
            {
                VerticesSeleccionados.RemoveAt(i);
                V.ActualizadoColor = false;
                V.Seleccionado = false;
            }
        }
        VerticesSeleccionadosGameObjects.Clear();
        int count = Vertices.Count;
        for (int i = 0; i < count; i++)
        {
            VerticesSeleccionadosAdd(Vertices[i], false);
            VerticesSeleccionadosGameObjects.Add(Vertices[i].gameObject);
        }
        Update_DrawWireFrameAndVertex(true);
        UpdateColorVerticesSeleccionados();
    }

    /// <summary>Tabla vértice → grupo de vértices compartidos (posición) del pb_Object.</summary>
    private int[] GruposCompartidos()
    {
        int[] grupo = new int[m_Mesh.vertexCount];
        for (int i = 0; i < grupo.Length; i++) grupo[i] = i + m_Mesh.sharedIndices.Length;
        pb_IntArray[] compartidos = m_Mesh.sharedIndices;
        for (int g = 0; g < compartidos.Length; g++)
        {
            int[] a = compartidos[g].array;
            for (int j = 0; j < a.Length; j++)
            {
                if (a[j] >= 0 && a[j] < grupo.Length) grupo[a[j]] = g;
            }
        }
        return grupo;
    }

    private static long ClaveArista(int[] grupo, pb_Edge e)
    {
        int a = grupo[e.x], b = grupo[e.y];
        if (a > b) { int t = a; a = b; b = t; }
        return ((long)a << 32) | (uint)b;
    }

    /// <summary>
    /// El bucle (Direccion 0: cruzando la primera y tercera arista) o el anillo (Direccion 1:
    /// cruzando la segunda y cuarta) de cuadriláteros que pasa por la cara. Se detiene en caras que
    /// no son de cuatro lados, en el borde de la malla o al cerrar la vuelta.
    /// </summary>
    private List<pb_Face> CarasBucle(pb_Face Cara, int Direccion)
    {
        List<pb_Face> Resultado = new List<pb_Face> { Cara };
        pb_Edge[] aristas = Cara.edges;
        if (aristas.Length != 4)
        {
            return Resultado;
        }
        int[] grupo = GruposCompartidos();
        Dictionary<long, List<pb_Face>> CarasDeArista = new Dictionary<long, List<pb_Face>>();
        pb_Face[] caras = m_Mesh.faces;
        for (int f = 0; f < caras.Length; f++)
        {
            pb_Edge[] es = caras[f].edges;
            for (int e = 0; e < es.Length; e++)
            {
                long k = ClaveArista(grupo, es[e]);
                List<pb_Face> l;
                if (!CarasDeArista.TryGetValue(k, out l)) { l = new List<pb_Face>(); CarasDeArista.Add(k, l); }
                if (!l.Contains(caras[f])) l.Add(caras[f]);
            }
        }
        // Una vuelta hacia cada lado de la cara inicial.
        for (int lado = 0; lado < 2; lado++)
        {
            pb_Face actual = Cara;
            long cruce = ClaveArista(grupo, aristas[Direccion + lado * 2]);
            for (int guarda = 0; guarda < caras.Length; guarda++)
            {
                List<pb_Face> vecinas;
                if (!CarasDeArista.TryGetValue(cruce, out vecinas)) break;
                pb_Face siguiente = vecinas.Find(c => c != actual);
                if (siguiente == null || Resultado.Contains(siguiente) || siguiente.edges.Length != 4) break;
                Resultado.Add(siguiente);
                pb_Edge[] es = siguiente.edges;
                int entrada = -1;
                for (int e = 0; e < 4; e++)
                {
                    if (ClaveArista(grupo, es[e]) == cruce) { entrada = e; break; }
                }
                if (entrada == -1) break;
                cruce = ClaveArista(grupo, es[(entrada + 2) % 4]);
                actual = siguiente;
            }
        }
        return Resultado;
    }

    /// <summary>Las caras unidas a la dada (por aristas) que están en su mismo plano.</summary>
    private List<pb_Face> CarasCoplanares(pb_Face Cara)
    {
        List<pb_Face> Resultado = new List<pb_Face> { Cara };
        Vector3 Normal = NormalCara(Cara);
        if (Normal == Vector3.zero)
        {
            return Resultado;
        }
        int[] grupo = GruposCompartidos();
        pb_Face[] caras = m_Mesh.faces;
        bool anadida = true;
        while (anadida)
        {
            anadida = false;
            for (int f = 0; f < caras.Length; f++)
            {
                if (Resultado.Contains(caras[f])) continue;
                if (Vector3.Angle(Normal, NormalCara(caras[f])) > 0.5f) continue;
                if (!ComparteArista(grupo, caras[f], Resultado)) continue;
                Resultado.Add(caras[f]);
                anadida = true;
            }
        }
        return Resultado;
    }

    private bool ComparteArista(int[] grupo, pb_Face Cara, List<pb_Face> Caras)
    {
        pb_Edge[] es = Cara.edges;
        for (int c = 0; c < Caras.Count; c++)
        {
            pb_Edge[] otras = Caras[c].edges;
            for (int i = 0; i < es.Length; i++)
            {
                long k = ClaveArista(grupo, es[i]);
                for (int j = 0; j < otras.Length; j++)
                {
                    if (ClaveArista(grupo, otras[j]) == k) return true;
                }
            }
        }
        return false;
    }

    private Vector3 NormalCara(pb_Face Cara)
    {
        int[] t = Cara.indices;
        Vector3[] v = m_Mesh.vertices;
        if (t.Length < 3) return Vector3.zero;
        return Vector3.Cross(v[t[1]] - v[t[0]], v[t[2]] - v[t[0]]).normalized;
    }

    #endregion

    #region Transformada, luces, path

    /// <summary>
    /// El pivote de vértices toma la rotación de la transformada del objeto, para que pivote y
    /// gizmo coincidan (tras crear, cargar o activar el objeto). Con ActualizarGizmo el gizmo del
    /// editor se recoloca.
    /// </summary>
    internal void ComprobarRotacionObject(bool ActualizarGizmo)
    {
        if (AssetMesh == null || AssetMesh.Asset == null || VerticesPivot == null)
        {
            return;
        }
        Transform T = PositionTransformada;
        if (T != null && VerticesPivot.rotation != T.rotation)
        {
            VerticesPivot.rotation = T.rotation;
            UpdateVerticePivot0();
        }
        if (ActualizarGizmo && helperPTW.CintaMain_MeshEditor != null)
        {
            helperPTW.CintaMain_MeshEditor.UpdateRotacionGizmo();
        }
    }

    /// <summary>
    /// Las luces del objeto (también las inactivas) se registran en el editor, que gestiona sus
    /// sombras por distancia; las que tuviera antes se quitan.
    /// </summary>
    internal void CargarLuces()
    {
        if (AssetMesh == null || AssetMesh.Asset == null || Objeto == null || helperPTW.CintaMain_MeshEditor == null)
        {
            return;
        }
        helperPTW.CintaMain_MeshEditor.RemoveLuz(this);
        Luces = Objeto.GetComponentsInChildren<Light>(true);
        int count = Luces.Length;
        for (int i = 0; i < count; i++)
        {
            helperPTW.CintaMain_MeshEditor.AddLuz(new LucesPTW(Luces[i], this));
        }
        if (count > 0)
        {
            EsLUZ = true;
        }
    }

    /// <summary>Los puntos del path por defecto que se dibujan con el objeto en edición.</summary>
    internal List<Vector3> PuntosDefaultPath = new List<Vector3>();

    /// <summary>
    /// Redibuja el camino del path activo (o el path cero) del objeto. Sin Forzar solo cuando el
    /// editor ha pedido dibujar el path activo.
    /// </summary>
    internal void DrawDefaultPath(bool Forzar = false)
    {
        PuntosDefaultPath.Clear();
        if (!Forzar && !DibujarPathActivo)
        {
            return;
        }
        if (AssetMesh == null || AssetMesh.Asset == null)
        {
            return;
        }
        PathGameObject Path = Asset.PathActivoSinCrearNuevo;
        if (Path == null || Path.Keys == null)
        {
            return;
        }
        int count = Path.Keys.Count;
        for (int i = 0; i < count; i++)
        {
            PuntosDefaultPath.Add(Path.Keys[i].Position);
        }
        PTWGizmos.AplicarMaterial();
        for (int i = 0; i < PuntosDefaultPath.Count - 1; i++)
        {
            PTWGizmos.DrawLine(PuntosDefaultPath[i], PuntosDefaultPath[i + 1], Color.yellow, 1);
        }
    }

    /// <summary>El objeto pasa a colgar de la raíz de la escena del editor.</summary>
    internal void SetParentRoot()
    {
        if (helperPTW.CintaMain_MeshEditor == null || helperPTW.CintaMain_MeshEditor.RootObject == null)
        {
            return;
        }
        gameObject.transform.SetParent(helperPTW.CintaMain_MeshEditor.RootObject.transform, true);
    }

    #endregion

    #region XML y estado

    /// <summary>
    /// El XML propio del tipo de objeto que se guarda con su malla: la carretera, la ciudad o, en
    /// los demás, los datos específicos del asset.
    /// </summary>
    internal StringBuilder EspecificoToXML()
    {
        if (AssetMesh != null)
        {
            if (AssetMesh.TipoMaya == TipodeMayaMeshMaker.Road && Road != null)
            {
                return Road.ToXML();
            }
            if (AssetMesh.TipoMaya == TipodeMayaMeshMaker.City && CScape != null)
            {
                return CScape.ToXML();
            }
            if (AssetMesh.Asset != null)
            {
                return AssetMesh.Asset.ToXML_Especifico();
            }
        }
        return new StringBuilder();
    }

    /// <summary>El objeto es una malla animada (animaciones PTW y un SkinnedMeshRenderer); se mira una vez.</summary>
    public bool EsAnimationMesh
    {
        get
        {
            if (!AnimationMeshTesteado && Objeto != null)
            {
                _EsanimationMesh = helperPTW.EsAnimationMesh(Objeto);
                AnimationMeshTesteado = true;
            }
            return _EsanimationMesh;
        }
    }

    /// <summary>Dibujar los gizmos (cotas, pivote) del objeto; lo guarda su Asset.</summary>
    public bool DrawGizmosEnabled
    {
        get { return Asset != null && Asset.DrawGizmosEnabled; }
        set
        {
            if (Asset != null)
            {
                Asset.DrawGizmosEnabled = value;
            }
        }
    }

    #endregion
}
