/*
 * Manages the scene's Cinemachine virtual cameras: VCams holds every camera made for an asset and
 * VCamsActivas those currently in use. DameVCam finds or clones a camera from the ItemVCam
 * template, initializes it and listens to its asset's name-changed event, which is re-raised as
 * NombreCambiado with the camera's index among active cameras. SetCamaraPrimaria switches the live
 * camera through priorities and blend time, and setting CamaraShowGuides enables the component so
 * OnGUI draws guides until Escape clears them. ExitPlayMode restores the states saved by
 * EnterPlayMode, so they are called in that order.
 */
using System.Collections.Generic;
using Cinemachine;
using PorralCore;
using UnityEngine;
using Object = UnityEngine.Object;


public class CinemaChineCorePTW : MonoBehaviour
{
    public List<CinemachinePTW> VCams = new List<CinemachinePTW>();
    public List<CinemachinePTW> VCamsActivas = new List<CinemachinePTW>();
    public List<Cinemachine.NoiseSettings> NoiseSettings = new List<Cinemachine.NoiseSettings>();
    public CinemachinePTW ItemVCam;
    public Cinemachine.CinemachineBrain Brain;
    bool CineMachineCoreActive = false;
    public bool BrainActivoEnterPlayMode = false;
    public GameObject FormularioPropiedades;
    public CinemachinePTW _CamaraActiva;

    public delegate void nombreCambiadodelegado(Asset Asset, int index);
    public event nombreCambiadodelegado NombreCambiado;

    public CinemachinePTW CamaraActiva { get => _CamaraActiva; }

    /// <summary>
    /// Nothing happens when vCam already is the active camera by IDCamara; otherwise every camera
    /// drops to priority 0 and vCam gets 1, so the brain blends to it over
    /// duracionTransicionCamaras seconds, 1 by default.
    /// </summary>
    internal void SetCamaraPrimaria(CinemachinePTW vCam, float duracionTransicionCamaras = 1)
    {
        if (_CamaraActiva==null || _CamaraActiva.IDCamara != vCam.IDCamara)
        {
            for (var i = 0; i < VCams.Count; i++)
            {
                var result = VCams[i];
                result.SetPriority(0);
            }


            Brain.m_DefaultBlend.m_Time = duracionTransicionCamaras;
            vCam.SetPriority(1);
            _CamaraActiva = vCam;

            // A blend that already exists at this call also gets the new duration.
            if (Brain.ActiveBlend != null)
            {
                Brain.ActiveBlend.Duration = duracionTransicionCamaras;
            }

        }

    }


    public CamaraMagicaPropiedadesController camaraMagicaPropiedadesController;

    public bool ShowGuides =false;
    CinemachinePTW _CamaraShowGuides;
    public CinemachinePTW CamaraShowGuides
    {
        get => _CamaraShowGuides; 
        set 
        {
            _CamaraShowGuides = value;
            // Null hides the guides; any camera shows them, claims the input module under this
            // object's name and enables the component so Update and OnGUI run.
            ShowGuides = value != null;
            InputPTW.SetModuloActivo(ShowGuides ? name : "");
            enabled = ShowGuides;

        }
    }

    public CinemachinePTW DameVCam(Asset Asset)
    {

        return DameVCam(Asset, true);
    }

    public CinemachinePTW DameVCam(Asset Asset, bool CrearSinoExiste)
    {
        // An entry whose Asset is null also matches, so an unassigned camera in the list is taken
        // for this asset before any clone is made.
        var result = VCams.Find(e => e.Asset==null || e.Asset.IDAsset== Asset.IDAsset);
        // With CrearSinoExiste false and no match, null is returned and nothing is registered.
        if (CrearSinoExiste)
        {
            if (result==null)
            {

                // The clone goes under the template's parent; passing true lets an inactive
                // component be found.
                result = Object.Instantiate(ItemVCam.gameObject, ItemVCam.transform.parent).GetComponentInChildren<CinemachinePTW>(true);

            }
        }
        if (result!=null)
        {
            // Found and cloned cameras alike are initialized and registered in both lists.
            result.Init(Asset, true);
            result.Asset.DrawPoligonPTW_Controller.NombreCambiado += DrawPoligonPTW_Controller_NombreCambiado;
            VCams.AddIfnoExist(result);
            VCamsActivas.AddIfnoExist(result);

            if (result.Follow_AssetID == -1)
            {
                result.Follow_AssetID = -1;

            }
        }

        return result;
    }

    public void VCamDispose(Asset Asset)
    {
        var result = VCams.Find(e => e.Asset == null || e.Asset.IDAsset == Asset.IDAsset);
        if (result!=null)
        {
            VCamDispose(result);
        }
    }

    public void VCamDispose(CinemachinePTW VCam)
    {
        if (VCam != null)
        {
            // The active entry is matched by asset ID; a miss is only logged and the camera is
            // still disposed, while VCams keeps it.
            var result = VCamsActivas.Find(e => e.Asset == null || e.Asset.IDAsset == VCam.Asset.IDAsset);
            if (result != null)
            {
                VCamsActivas.Remove(result);
            }
            else
            {
                DebugPTW.LogError("Vcam no encontrada en VcamsActivas!!!");
            }
            VCam.Dispose();
        }
    }

    public Cinemachine.NoiseSettings DameNoise(int index)
    {
        // -1 means no choice and falls back to the first profile; any other value is used directly
        // as the list index.
        index = index == -1 ? 0 : index;
        return NoiseSettings[index];
    }

    public int DameNoiseIndex(Cinemachine.NoiseSettings noise)
    {
        // Profiles match by name; -1 comes back when none does.
        return NoiseSettings.FindIndex(e => e.name == noise.name);
        
    }

    public Transform LookAtsKeysNaranjas;
    public Transform LookAtFollowNulo;


    private void OnGUI()
    {
        if (ShowGuides)
        {
            _CamaraShowGuides.UpdateGuides();
        }
    }

    void Update()
    {
        // Escape clears the editor screen and guides and releases the input module; a throw in any
        // step skips the rest without notice.
        if (InputPTW.GetKeyDown(KeyCode.Escape, name, false, true))
        {
            try
            {
                helperPTW.CintaMain_MeshEditor.ClearScreen(true, true);
                CamaraShowGuides = null;
                camaraMagicaPropiedadesController.ShowGuidesEnd();
                InputPTW.SetModuloActivo("");
            }
            catch (System.Exception)
            { }
        }

    }

    public void CalcularCamaraPosition(CinemachinePTW VCam)
    {

        Brain.UpdateVirtualCameraPTW(VCam);

    }

    public void CalcularCamaraPositionAllCameras()
    {

        Brain.UpdateVirtualCameraPTW(null);

    }

    public void CloseEscena()
    {
        DisposeAllCameras();
    }

    public void DisposeAllCameras()
    {
        // Only the name handlers are removed, and a camera whose asset chain throws is skipped;
        // VCams keeps its entries while VCamsActivas is emptied.
        for (int i = 0; i < VCams.Count; i++)
        {
            try
            {

                if (!VCams[i].Asset.DrawPoligonPTW_Controller.NombreCambiadoEsnull)
                {
                    VCams[i].Asset.DrawPoligonPTW_Controller.NombreCambiado -= DrawPoligonPTW_Controller_NombreCambiado;
                }

            }
            catch (System.Exception)
            { }
        }
        VCamsActivas.Clear();
    }

    private void DrawPoligonPTW_Controller_NombreCambiado(Asset Asset)
    {
        if (Asset.VirtualCamara != null)
        {
            // The index is the camera's position in VCamsActivas, or -1 when it is not active.
            var index = DameVCamIndex(Asset.VirtualCamara);
            NombreCambiado?.Invoke(Asset, index);
        }
    }

    internal int DameVCamIndex(CinemachinePTW vCam)
    {
        return VCamsActivas.FindIndex(e => e == vCam);
    }

    public void EnterPlayMode()
    {
        // These states are saved so ExitPlayMode can put the core and brain back as they were.
        CineMachineCoreActive = gameObject.activeSelf;
        BrainActivoEnterPlayMode = Brain.enabled && Brain.gameObject.activeSelf;
        for (int i = 0; i < VCams.Count; i++)
        {
            var result = VCams[i];
            result.EnterPlayMode(i);
        }
    }

    public void ExitPlayMode()
    {
        gameObject.SetActive(CineMachineCoreActive);
        Brain.enabled = BrainActivoEnterPlayMode;
        Brain.gameObject.SetActive( BrainActivoEnterPlayMode);
        for (int i = 0; i < VCams.Count; i++)
        {
            var result = VCams[i];
            result.ExitPlayMode(i);
        }
    }

}
