/*
 * Scene-side UI helper that drives the water manager: its click handlers create pooled water cubes
 * and waves, upload or download flow maps, and pass an asset choice back to whoever asked for one.
 * On enable it subscribes to the manager's events so the manager can ask it for asset meshes and
 * names from its Assets list and can delegate the erase of flow data to it.
 */
using PorralCore;
using System.Collections.Generic;
using UnityEngine;

public class PruebaCrearAgua : MonoBehaviour
{
    [SerializeField]
    public List<WaterSystemKiptoFX_PTW> Aguas = new List<WaterSystemKiptoFX_PTW>();
    [SerializeField]
    public List<GameObject> Olas = new List<GameObject>();
    
    [SerializeField]
    public List<GameObject> Assets = new List<GameObject>();

    public  int     AssetID; 
    public PropiedadesWaterController PropiedadesAgua;

    /// <summary>
    /// Callback handed over by the manager through SeleccionarAssetParaCustomMesh; it stays null
    /// until that event fires once.
    /// </summary>
    private WaterSystemKriptoManager.DelegateLong SeleccionadoAssetID;

    void Awake()
    {
        
    }

    /// <summary>
    /// Relies on WaterSystemKriptoManager.Instancia already being set by the manager's Awake; the
    /// two static events are subscribed on the class, not on the instance.
    /// </summary>
    private void OnEnable()
    {
        WaterSystemKriptoManager.Instancia.BeforeEraseAllFluidMap += Instancia_BeforeEraseAllFluidMap;
        WaterSystemKriptoManager.Instancia.SeleccionarAssetParaCustomMesh += Instancia_SeleccionarAssetParaCustomMesh;
        WaterSystemKriptoManager.DameMeshObjetoName += WaterSystemKriptoManager_DameMeshObjetoName;
        WaterSystemKriptoManager.DameMeshObjeto += WaterSystemKriptoManager_DameMeshObjeto;
    }

    /// <summary>
    /// The long asset id is cast straight to an index into Assets; the manager's raise method
    /// filters out -1 first, and the mesh comes from the first MeshFilter found, inactive children
    /// included.
    /// </summary>
    private Mesh WaterSystemKriptoManager_DameMeshObjeto(long idasset)
    {
        return this.Assets[(int)idasset].GetComponentInChildren<MeshFilter>(true).sharedMesh;
    }

    private string WaterSystemKriptoManager_DameMeshObjetoName(long idasset)
    {
        return this.Assets[(int)idasset].name;
    }

    private void Instancia_SeleccionarAssetParaCustomMesh(WaterSystemKriptoManager.DelegateLong SeleccionadoAssetID)
    {
        this.SeleccionadoAssetID = SeleccionadoAssetID;
    }

    /// <summary>
    /// Does nothing until the manager has supplied a callback; otherwise it reports the currently
    /// set AssetID to it.
    /// </summary>
    public void SeleccionadoAsset_Click()
    {
        SeleccionadoAssetID?.Invoke(AssetID);

    }


    /// <summary>
    /// The manager stores the sector before raising this event, so EraseAllFlowData erases only
    /// waters in that sector.
    /// </summary>
    private void Instancia_BeforeEraseAllFluidMap()
    {
        WaterSystemKriptoManager.EraseAllFlowData();
    }

    /// <summary>
    /// DameCuboAgua already registers the water in the manager's AguasControllers, so
    /// SeleccionarAgua finds it there; the local Aguas list is a separate record kept by this
    /// component.
    /// </summary>
    public void CrearCuboAgua_Click()
    {
        WaterSystemKiptoFX_PTW Agua = WaterSystemKriptoManager.DameCuboAgua(true, this.transform,Vector2.zero);

        Agua.LocalScale = new Vector3(1000, 100, 1000);
        this.Aguas.Add(Agua);
        WaterSystemKriptoManager.SeleccionarAgua(Agua);
        PropiedadesAgua.Init(Agua.Data, Agua);
    }

    public void CrearOlas_Click()
    {
        // DameOlas returns null while the manager is not Ready, in which case a null entry is
        // added to Olas.
        this.Olas.Add(WaterSystemKriptoManager.DameOlas(true, this.transform));
    }

    public void MandarFlowMap_click()
    {
        // The properties panel saves its flow data before the manager starts uploading every
        // registered water's flow map.
        this.PropiedadesAgua.SaveFlowData();
        WaterSystemKriptoManager.MandarFlowMapsToServer();
    }

    public void CargarFlowMap_Click()
    {

        // Uses the overload that keeps the current IDs and does not erase existing flow data
        // first.
        WaterSystemKriptoManager.CargarFlowMapsFromServer();
    }

    public void CargarFlow_Click()
    {
    }
}
