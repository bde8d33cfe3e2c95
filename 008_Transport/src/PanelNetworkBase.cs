/*
 * Base for network panels that slide vertically. Show activates the panel, animates y to the rect
 * height over 0.5s, adopts the controller's client if none is set, and registers the panel as
 * active. Hide animates y to 0, and only when that animation finishes is the panel deactivated,
 * unregistered and announced as hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using PorralCore;
using UnityEngine.UI;
public class PanelNetworkBase : MonoBehaviour
{
    public PanelesNetworkType Tipo;
    [SerializeField] public EaseType EaseType = EaseType.QuadEaseOut;
    public PTWZoomSync Zoom;
    public RectTransform Rect;
    public NetCoreClientPTW Cliente;
    public CanalComunicacion CanalEnvio= CanalComunicacion.Canal200;

    public bool Inicializado;




    virtual public void Show()
    {
        // Every Show resets the channel to Canal200, overriding any inspector value; subclasses
        // read CanalEnvio after base.Show.
        CanalEnvio = CanalComunicacion.Canal200;
        this.gameObject.SetActive(true);
        Zoom?.Dispose();
        Zoom = new PTWZoomSync(Rect.anchoredPosition.y, Rect.rect.height, _duration: 0.5f, EaseType, false,
        OnChangeValue: new PTWZoomSync.OnChangeValue(ValorCambiado));
        // The client is taken from the network controller only when none is assigned.
        if (Cliente == null) Cliente = HelperNetWork.NetworkControllerPTW.Cliente;
        // AddIfnoExist keeps repeated Show calls from listing the panel twice.
        HelperNetWork.PanelesNetworkActivos.AddIfnoExist(this);
        HelperNetWork.RaisePanelActivo(this);
    }
    virtual public void Hide()
    {
        Zoom?.Dispose();
        Zoom = new PTWZoomSync(Rect.anchoredPosition.y, 0, _duration: 0.5f, EaseType, false,
        OnChangeValue: new PTWZoomSync.OnChangeValue(ValorCambiado), OnFinish: new PTWZoomSync.OnFinishDelegate(FinHide));

    }
    void FinHide(PTWZoomSync PTWZoom)
    {
        this.gameObject.SetActive(false);
        HelperNetWork.PanelesNetworkActivos.Remove(this);
        HelperNetWork.RaisePanelOculto(this);
    }

    public void Close_Click()
    {
        Hide();
    }


    void ValorCambiado(float valor, PTWZoomSync PTWZoom)
    {
        Rect.anchoredPosition = new Vector2(Rect.anchoredPosition.x, valor);
    }
}
