/*
 * Manages the set of CotaController instances, taking them from and returning them to a pool built
 * from the CotaItem template. Its OnRenderObjectPTW renders every cota and then deletes those
 * flagged with ErrorCota. Selection changes are coordinated with PanelCotaController: adding,
 * clicking or deselecting clears, refills or hides the panel's list. Cota data is written to and
 * read from XML through PTW_XML. Cotas removed by asset are hidden and parked in CotasEliminadas
 * instead of the pool, and Release destroys both lists before disposing the pool.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CotasVerticesPTWController : MonoBehaviour
{

    public int IteracionesMaximas = 1000000;
    public bool Enabled = true;
    // Almacenar las cotas
    private PTWGizmos PTWGizmos_LineasCotas = new PTWGizmos();
    private PTWGizmos PTWGizmos_LineasCotas_Offset = new PTWGizmos();
    public List<CotaController> CotasController = new List<CotaController>();
    public List<CotaController> CotasEliminadas = new List<CotaController>();

    public PanelCotaController PanelCotaController;

    public CotaController CotaItem;
    public Material MaterialLineasCotas;
    public Material MaterialLineasCotas_Conos;
    public Material MaterialLineasCotas_Offset;

    private List1_GameObjects_PollingPTW CotasPool;

    private void Awake()
    {
        CrearCotasPool();
    }
    /// <summary>
    /// Runs its body once, while CotasPool is null. AddCota also calls it, so adding works even
    /// before Awake.
    /// </summary>
    public void CrearCotasPool()
    {
        if (CotasPool == null)
        {
            PTWGizmos_LineasCotas.lineMaterial = MaterialLineasCotas;
            PTWGizmos_LineasCotas_Offset.lineMaterial = MaterialLineasCotas_Offset;
            CotasPool = new List1_GameObjects_PollingPTW(CotaItem.gameObject, CotaItem.gameObject.transform.parent);
        }
    }

    /// <summary>
    /// Concatenates each cota's XML in list order and wraps the result in a "Cotas" node.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML PTW_XML = new PTW_XML();

        for (int i = 0, iMax = CotasController.Count; i < iMax; i++)
        {
            PTW_XML.XML.Append(CotasController[i].CotaData.ToXML());
        }

        return PTW_XML.CrearNodoFinal("Cotas", PTW_XML.XML);
    }

    /// <summary>
    /// Reads successive "CD" nodes, parsing each into a new CotaData until PTW_XML reports EOF. It
    /// only returns data and creates no controllers.
    /// </summary>
    public List<CotaData> FromXML(string xml)
    {
        PTW_XML PTW_XML = new PTW_XML(xml);
        List<CotaData> CotaDatas = new List<CotaData>();
        string XML = PTW_XML.Nodo("CD", "", "0", true, false, false);
        while (!PTW_XML.EOF)
        {
            CotaData CotaData = new CotaData();
            CotaData.FromXML(XML);
            CotaDatas.Add(CotaData);
            XML = PTW_XML.Nodo("CD", "", "0", true, false, false);
        }
        return CotaDatas;
    }

    /// <summary>
    /// Takes a free pooled object, wires its data, camera and parent, and registers it without
    /// duplicates. It then clears other selections and panel entries and opens the panel on it.
    /// Seleccionada is set last because its setter needs CotaData.
    /// </summary>
    public void AddCota(CotaData Cota)
    {
        CrearCotasPool();       
        CotaController Cotax = CotasPool.DameObjetoLibre().GetComponent<CotaController>();
        Cotax.CotaData = Cota;
        Cotax._camera = Camera.main;
        Cotax._cameraTransform = Camera.main.transform;
        Cotax.Padre = this;
       
        CotasController.AddIfnoExist(Cotax);
        DesseleccionarTodas();
        PanelCotaController.CotasController.Clear();
        PanelCotaController.Init(Cotax);

        Cotax.Seleccionada = true;
    }

    /// <summary>
    /// Finds the first controller whose CotaData == cota; with no match nothing happens.
    /// </summary>
    public void Show(CotaData cota)
    {
        var pulga = CotasController.Find(e => (e.CotaData == cota));
        if (pulga!=null)
        {
            PanelCotaController.Init(pulga);
        }
    }

    public void DelCota(CotaController CotaController)
    {
        List<CotaController> Lista = new List<CotaController>();
        Lista.Add(CotaController);
        DelCota(Lista);
    }

    /// <summary>
    /// Each controller is removed from the list and its object returned to the pool. The panel is
    /// hidden even when the list is empty.
    /// </summary>
    public void DelCota(List<CotaController> CotaController)
    {
        for (int i = 0, iMax = CotaController.Count; i < iMax; i++)
        {
            CotasController.Remove(CotaController[i]);
            CotasPool.ReleaseObject(CotaController[i].gameObject);
        }
        PanelCotaController.Hide();
    }

    public void UpdateMeshDataCotas(Mesh MeshModificado, Transform Transformada, long IDAsset, int Index)
    {
        for (int i = 0, iMax = CotasController.Count; i < iMax; i++)
        {
            CotasController[i].CotaData.UpdateMeshDataCotas(MeshModificado, Transformada, IDAsset, Index);
        }
    }

    public void Refresh()
    {
        for (int i = 0, iMax = CotasController.Count; i < iMax; i++)
        {
            CotasController[i].CotaData.Refresh();
            CotasController[i].CotaData.SetDirty();
        }
    }

    /// <summary>
    /// The first pass renders every cota, which can set ErrorCota. The second pass deletes the
    /// flagged ones and refreshes iMax after each removal.
    /// </summary>
    public void OnRenderObjectPTW()
    {
        if (Enabled)
        {
            Transform Camara = helperPTW.CamaraPrincipalTransformada;
            int iMax = CotasController.Count;
            for (int i = 0; i < iMax; i++)
            {
                CotasController[i].OnRenderObjectPTW(PTWGizmos_LineasCotas, PTWGizmos_LineasCotas_Offset, MaterialLineasCotas_Conos,Camara);
            }

            for (int i = 0; i < iMax; i++)
            {
                if (CotasController[i].ErrorCota)
                {
                    DelCota(CotasController[i]);
                    iMax = CotasController.Count;
                }
            }
        }
    }

    /// <summary>
    /// Without Control, every other cota is deselected (single select); with Control, others stay
    /// selected. A deselected cota is also removed from the panel's list.
    /// </summary>
    internal void AfterCotaSeleccionada(CotaController cotaController)
    {
        if (!InputPTW.Control)
            DesseleccionarTodas(cotaController);

        if(cotaController.Seleccionada)
        {
            PanelCotaController.Init(cotaController);
            PanelCotaController.ValordelaCotaSelect();
        }
        else
        {
            PanelCotaController.CotasController.Remove(cotaController);
        }
    }

    public void DesseleccionarTodas()
    {
        DesseleccionarTodas(null);
    }

    /// <summary>
    /// Hides the panel, empties its list and deselects every cota except the one passed; null
    /// deselects all.
    /// </summary>
    public void DesseleccionarTodas(CotaController CotaSeleccionada)
    {        
        PanelCotaController.Hide();

        int iMaxCotas = CotasController.Count;
        PanelCotaController.CotasController.Clear();

        for (int i = 0; i < iMaxCotas; i++)
        {
            if (CotaSeleccionada != CotasController[i])
                CotasController[i].Seleccionada = false;
        }
    }

    /// <summary>
    /// Matching cotas are hidden and kept in CotasEliminadas rather than returned to the pool, so
    /// Release destroys them later.
    /// </summary>
    internal void RemoveCotas(long iDAsset)
    {
        List<CotaController> lista = CotasController.FindAll(e => (e.TieneAsset(iDAsset)));

        if (lista!=null)
        {
            int iMax = lista.Count;
            for (int i = 0; i < iMax; i++)
            {
                CotasController.Remove(lista[i]);
                lista[i].Hide();
                CotasEliminadas.Add(lista[i]);
            }
        }
    }

    /// <summary>
    /// Marks dirty only the cotas that have a vertex on this asset.
    /// </summary>
    internal void Refresh(AssetMesh assetMesh)
    {
        List<CotaController> lista = CotasController.FindAll(e => (e.TieneAsset(assetMesh.IDAsset)));

        if (lista != null)
        {
            int iMax = lista.Count;
            for (int i = 0; i < iMax; i++)
            {
                lista[i].CotaData.SetDirty();             
            }
        }
    }

    /// <summary>
    /// Destroys the objects of active and removed cotas immediately, clears both lists, then
    /// disposes the pool.
    /// </summary>
    internal void Release()
    {
        if (CotasController != null)
        {
            for (int i = 0, iMax = CotasController.Count; i < iMax; i++)
            {
                CotasController[i].Dispose();
            }
            CotasController.Clear();
        }

        if (CotasEliminadas != null)
        {
            for (int i = 0, iMax = CotasEliminadas.Count; i < iMax; i++)
            {
                CotasEliminadas[i].Dispose();
            }
            CotasEliminadas.Clear();
        }

        if (CotasPool != null)
        {
            CotasPool.Dispose();
        }
    }
}
