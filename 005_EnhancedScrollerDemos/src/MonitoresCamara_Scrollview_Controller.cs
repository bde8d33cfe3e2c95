/*
 * Builds the strip of camera monitor tiles for a montage. One pooled tile is used per camera from
 * CintaMain_MeshEditor, and cameras without a texture get their own render texture, which their
 * tile shows. The tile of the camera Cinemachine has active is highlighted. Tile clicks come back
 * here and become a key added at the current cursor. GUI_Realizacion_Controller uses
 * MarcarMonitorComoSeleccionado to highlight the selected key's tile.
 */
using System.Collections.Generic;
using PorralCore;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MonitoresCamara_Scrollview_Controller : MonoBehaviour
{
    public List<DrawCamara_Controller> Camaras = new List<DrawCamara_Controller>();
    public MonitorEntrada_Controller MonitorEntrada_ITEM;
    public ScrollRect ScrollRect;

    public List1_GameObjects_PollingPTW MonitoresEntrada;
    public List<MonitorEntrada_Controller> MonitoresEntrada_Controller;

    public MontajeEscena MontajeEscena;

    internal GUI_Realizacion_Controller GUI_Realizacion_Controller;
     /// <summary>
     /// Set by tile clicks, and set to the active camera's tile when the strip is built.
     /// </summary>
     MonitorEntrada_Controller MonitorSeleccionado;

    void Awake()
    {
        MonitoresEntrada = new List1_GameObjects_PollingPTW(MonitorEntrada_ITEM.gameObject);
        ScrollRect = GetComponent<ScrollRect>();
        MonitoresEntrada_Controller = new List<MonitorEntrada_Controller>();
    }

    internal void Monitor_Seleccionado(MonitorEntrada_Controller MonitorEntrada_Controller)
    {
        MonitorSeleccionado = MonitorEntrada_Controller;

        KeyMontaje SixKeyActual = new KeyMontaje(MontajeEscena);

        // The cursor is read from GUI_Realizacion_Controller, which sets itself as the
        // back-reference in CrearArrayMonitores before any click can arrive.
        helperPTW.Porcentaje = GUI_Realizacion_Controller.Cursor.value;
        SixKeyActual.Init(MontajeEscena, helperPTW.Porcentaje, helperPTW.Porcentaje, MonitorEntrada_Controller.CameraController.Asset.IDAsset);

        helperPTW.PanelMontajeEscena.AddKey(MonitorEntrada_Controller.CameraController.Asset.IDAsset);
    }

    internal void Eliminar_Click()
    {
        GUI_Realizacion_Controller.EliminarKey();
    }

    public void MarcarMonitorComoSeleccionado(long AssetID)
    {
        // Every tile whose AssetID matches is selected and all others are cleared, so an unknown
        // ID leaves no tile selected.
        for(int i = 0;i < MonitoresEntrada_Controller.Count;i++)
        {
            if (MonitoresEntrada_Controller[i].AssetID == AssetID)
            {
                MonitoresEntrada_Controller[i].MarcarComoSeleccionad(true);
            }
            else
            {
                MonitoresEntrada_Controller[i].MarcarComoSeleccionad(false);
            }
        }



    }

    internal void CrearArrayMonitores(MontajeEscena SixSlide)
    {
        // Unity does not run Awake on an object that has never been active, and this object is
        // only activated at the end, so the pool and list are created here on first use.
        if (MonitoresEntrada == null)
        {
            Awake();

        }
        if (ScrollRect == null)
        {
            ScrollRect = GetComponent<ScrollRect>();
        }

        MontajeEscena = SixSlide;

        DesactivarRenderCamaras();
        MonitoresEntrada.ReleaseObjects();
        // Previous tiles are released and the list is cleared, so a rebuild does not duplicate
        // tiles.
        MonitoresEntrada_Controller.Clear();

        Camaras = helperPTW.CintaMain_MeshEditor.DameCamaras();
        int cantidadCamaras = Camaras.Count;

        // The explicit cast requires the brain's active camera to be a CinemachineVirtualCamera;
        // it is compared with each camera's VCam.VCam below.
        var CamaraActiva = (Cinemachine.CinemachineVirtualCamera)helperPTW.CintaMain_MeshEditor.CinemachineBrain.ActiveVirtualCamera;
        for (int i = 0; i < cantidadCamaras; i++)
        {
            GameObject InstanciaMonitorTemporal = MonitoresEntrada.DameObjeto(i);
            MonitorEntrada_Controller MonitorEntrada = InstanciaMonitorTemporal.GetComponent<MonitorEntrada_Controller>();
            MonitorEntrada.Show();

            DrawCamara_Controller Camara = Camaras[i];
            // A camera keeps an existing texture unless that texture is named "Preview Monitor";
            // otherwise it gets its own 128 x 64 texture with a 24-bit depth buffer.
            if (Camara.VCam.Camara.targetTexture == null || Camara.VCam.Camara.targetTexture.name == "Preview Monitor")
            {
                RenderTexture rt = new RenderTexture(128, 64, 24);
                rt.name = "renderTexure Cam" + i.ToString();
                Camara.VCam.Camara.targetTexture = rt;
                Camara.VCam.Camara.enabled = true;

            }
            Camara.VCam.Camara.enabled = true;
            MonitorEntrada.Screen.texture = Camara.VCam.Camara.targetTexture;
            MonitorEntrada.CameraController = Camara;
            InstanciaMonitorTemporal.transform.SetParent(ScrollRect.content);
            InstanciaMonitorTemporal.gameObject.transform.localScale = Vector3.one;
            MonitorEntrada.Nombre.text = Camara.Asset.NombreAssetPublico;

            if (CamaraActiva == Camara.VCam.VCam)
            {
                MonitorEntrada.SeleccionarBoton();
                MonitorSeleccionado = MonitorEntrada;
            }
            else
            {
                MonitorEntrada.DeseleccionarBoton();
            }
            MonitorEntrada.MonitoresCamara_Scrollview_Controller = this;

            MonitoresEntrada_Controller.Add(MonitorEntrada);




        }

        // Content width is the camera count times one tile's width, so 4 cameras with 160-wide
        // tiles give 640; the height is unchanged.
        ScrollRect.content.GetComponent<RectTransform>().sizeDelta = new Vector2(((cantidadCamaras) * MonitorEntrada_ITEM.gameObject.Ancho()), ScrollRect.content.GetComponent<RectTransform>().sizeDelta.y);
        gameObject.SetActive(true);
    }

    public void DeseleccionarBotones()
    {
        for (int i = 0; i < MonitoresEntrada_Controller.Count; i++)
        {
            MonitoresEntrada_Controller[i].DeseleccionarBoton();
        }
    }

    void OnDisable()
    {
        DesactivarRenderCamaras();
    }

    private void DesactivarRenderCamaras()
    {
        if (MonitoresEntrada_Controller != null)
        {
            for (int i = 0; i < MonitoresEntrada_Controller.Count; i++)
            {
            }
        }
    }


}
