/*
 * Switches a 2D canvas between edit mode and normal overlay display. In edit mode the main camera
 * renders into a downscaled RenderTexture, a separate edit camera is enabled, and zoom maps onto
 * that camera's field of view. Entering and leaving raise events whose handlers can cancel the
 * change, in which case Editing2D reverts. Resolution changes from the panel deselect every asset
 * and rebuild the edit setup, with each asset notified before and after.
 */
using UnityEngine;
public class CanvasTransfomrsControllerPTW:MonoBehaviour
{
    public PanelResolucionController PanelResolucionController;
    public Camera MainCamera
    {
        get
        {
            return SIX2D.MainCamera;
        }
    }
    public Camera CamaraEditar2D;
    public Canvas2DController Canvas2D
    {
        get
        { 
            return SIX2D.Canvas2D;
        }
    }

    public GameObject OpcionesTexto2DItem;
    public GameObject OpcionesFoto2DItem;
    public RenderTexture RT;
    
    private bool _Editing2D;
    private bool _cambioCancelado;
    /// <summary>
    /// Fraction of the canvas size used for the render target; for example, 1920x1080 at 0.25 gives
    /// 480x270.
    /// </summary>
    public float DownResolution=0.25f;
    
    public event CambioModoEdicion BeforeEnterEdit2d;
    public event CambioModoEdicion BeforeExitEdit2D;
    /// <summary>
    /// Handlers set Cancel to true to block the switch.
    /// </summary>
    public delegate void CambioModoEdicion(ref bool Cancel); //Cancel es por reference
    public bool Editing2D
    {
        get
        {
            return _Editing2D;
        }
        set
        {
            if(_Editing2D!=value)
            {
                // The flag is set before SetEdit2D, because the Zoom setter used during entry only
                // acts while Editing2D is true.
                _Editing2D=value;
                SetEdit2D(value);
                if(_cambioCancelado)
                    _Editing2D=!value;
            }
        }
    }
    
    private void OnRectTransformDimensionsChange()
    {
        if(Editing2D)
        {
            SetEdit2D(Editing2D);
            Canvas2D.CambioResolucion();
        }
    }

    public void ChangeResolucion(int Ancho,int Alto)
    {
        // The count is read once, and both loops use it, so every asset gets its Pre call before
        // the rebuild and its Post call after it.
        int Counter=Canvas2DController.Assets2D.Count;
        for(int i=0; i<Counter; i++)
        {
            Canvas2DController.Assets2D[i].Desseleccionar();
            Canvas2DController.Assets2D[i].PreChangeResolucion();
        }
        InitCanvas2DEdit(true,Ancho, Alto);

        for(int i=0; i<Counter; i++)
            Canvas2DController.Assets2D[i].PostChangeResolucion();
    }

    public void InitCanvas2DEdit(bool valor,int Ancho,int Alto)
    {
        // Zoom is reset to 0 while the canvas is resized and restored afterwards.
        float mezoom=Zoom;
        Zoom=0;
        Canvas2D.SetResolucion(Ancho,Alto);

        if(RT!=null)
        {
            // The old target is detached from the camera before it is destroyed, so the camera
            // never renders into a destroyed texture.
            MainCamera.targetTexture=null;
            DestroyImmediate(RT);
        }
        RT=new RenderTexture((int)(Canvas2DController.Screenwidth*DownResolution),(int)(Canvas2DController.Screenheight*DownResolution), 24);
        MainCamera.targetTexture=RT;
        Canvas2D.SetEdit2D(valor,RT,this);
        CamaraEditar2D.gameObject.SetActive(true);
        Canvas2DController.OrdenarBoundingBoxsAndAssets2D();
        Zoom=mezoom;
    }


    private void SetEdit2D(bool valor)
    {
        bool Cancel=false;
        // When cancelled, no setup runs and the Editing2D setter restores the flag.
        if(valor)
        {
            BeforeEnterEdit2d?.Invoke(ref Cancel);

            if(!Cancel)
            {
                // On the exit path Editing2D is already false, so the matching Zoom=0 there has no
                // effect.
                Zoom=0;
                InitCanvas2DEdit(true, Canvas2DController.Screenwidth,Canvas2DController.Screenheight);
            }
        }
        else
        {
            BeforeExitEdit2D?.Invoke(ref Cancel);
            if(!Cancel)
            {
                Zoom=0;
                PanelResolucionController.Init(Screen.width,Screen.height,true);
                Canvas2D.SetResolucion(Screen.width,Screen.height);
                // The canvas is rebuilt at screen size before the edit camera is disabled and the
                // overlay mode is restored.
                InitCanvas2DEdit(true, Canvas2DController.Screenwidth,Canvas2DController.Screenheight);
                CamaraEditar2D.gameObject.SetActive(false);
                Canvas2D.SetEdit2D(false,null,this);
                MainCamera.targetTexture=null;
                Canvas2D.HideAllBounds(null);
                Canvas2D.renderMode=RenderMode.ScreenSpaceOverlay;
            }
        }
        _cambioCancelado=Cancel;
    }
    private void Awake()
    {
        Canvas2D.CanvasTransfomrsControllerPTW=this;

        PanelResolucionController.CambiarResolucion+=PanelResolucionController_CambiarResolucion;

        PanelResolucionController.Init(Canvas2DController.Screenwidth,Canvas2DController.Screenheight,false);
    }

    private void PanelResolucionController_CambiarResolucion(Vector2 resolucion)
    {
        ChangeResolucion((int)resolucion.x, (int)resolucion.y);
    }

    public float Zoom
    {
        get
        {
            return _zoom;
        }
        set
        {
            // Ignored outside edit mode; the field of view is 40 plus the zoom, so a zoom of 10
            // gives 50.
            if(Editing2D)
            {
                _zoom=value;
                CamaraEditar2D.fieldOfView=40+value;
                Canvas2D.ZoomChange(_zoom);
            }
        }
    }
    public float _zoom;
    public Transform HandleParent;
}
