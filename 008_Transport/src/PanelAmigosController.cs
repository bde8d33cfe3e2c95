/*
 * Side panel for searching users that slides horizontally. Show and Hide drive the anchored x
 * through a PTWZoomSync, expressed as a fraction of the panel width. Pointer enter and exit
 * trigger them unless an animation is already running. A search sends a paged HTTP request, and
 * the "OK#base64" reply either replaces the user list on the first page or is appended to it for
 * later pages.
 */
using System.Collections.Generic;
using UnityEngine;
using PorralCore;
using UnityEngine.EventSystems;
using EnhancedUI.EnhancedScroller;
using TMPro;

public class PanelAmigosController : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    public Usuarios Usuarios;
    public TMP_InputField BuscarUsuarios;
    public HTTPPTW Http;
    public GameObject TaparTodo;
    public CentroUsuariosController CentroUsuarios;
    public EnhancedScroller EnhancedScroller;
    PanelUsuarioTab TabIndex;
    bool Inicializado;
    public RectTransform MyRect;
    PTWZoomSync Zoom;
    public PTWZoomConfigData ZoomData;
    bool Saliendo;
    bool EntrandooSaliendo;
    /// <summary>
    /// Guarded by Inicializado because Show also calls Awake directly; without the guard the
    /// CentroUsuarios handlers would be subscribed again on every Show.
    /// </summary>
    void Awake()
    {
        if (!Inicializado)
        {
            Usuarios = new Usuarios(TabIndex);
            CentroUsuarios.VerSIXs += CentroUsuarios_VerSIXs;
            
            // Lets CentroUsuarios ask for a further page (start index, count), which sends the
            // same request a search does.
            CentroUsuarios.DameElementos += CentroUsuarios_DameElementos;
            Inicializado = true;
        }
    }
    private void CentroUsuarios_VerSIXs(ProfileIconData data)
    {

    }

    public void Show()
    {
        // Blocks pointer enter/exit from restarting the animation until ZoomFinish clears the
        // flag.
        EntrandooSaliendo = true;
        Awake();


        Zoom?.Dispose();
        Saliendo = true;
        // The start fraction comes from the current position; at x=150 on a 300-wide panel desde
        // is 0.5, so a Show that interrupts a Hide resumes from halfway and runs to x equal to the
        // full width.
        ZoomData.desde = MyRect.anchoredPosition.x / MyRect.rect.width;
        ZoomData.hasta = 1;
        Zoom = new PTWZoomSync(ZoomData, OnChangeValue: new PTWZoomSync.OnChangeValue(ZoomCambiado), new PTWZoomSync.OnFinishDelegate(ZoomFinish), UserData: null);
        this.gameObject.SetActive(true);
        // A new search runs only when starting from x=0; a Show from mid-animation keeps the
        // current list.
        if (ZoomData.desde == 0)
        {
            Buscar();
        }
        // Reinitialises the scroller, then zeroes its container's x position and width delta while
        // keeping the y values.
        EnhancedScroller.Awake();
        EnhancedScroller._container.anchoredPosition = new Vector2(0, EnhancedScroller._container.anchoredPosition.y);
        EnhancedScroller._container.sizeDelta = new Vector2(0, EnhancedScroller._container.sizeDelta.y);
    }
    public void Hide()
    {
        EntrandooSaliendo = true;
        Zoom?.Dispose();
        Saliendo = true;
        // Unlike Show, Hide always animates over the full range, from 1 to 0, whatever the current
        // position.
        ZoomData.desde = 1;
        ZoomData.hasta = 0;
        Zoom = new PTWZoomSync(ZoomData, OnChangeValue: new PTWZoomSync.OnChangeValue(ZoomCambiado), new PTWZoomSync.OnFinishDelegate(ZoomFinish), UserData: null);

    }
    /// <summary>
    /// Applies Saliendo to the GameObject's active state and re-enables pointer-driven Show/Hide.
    /// </summary>
    void ZoomFinish(PTWZoomSync PTWZoom)
    {
        this.gameObject.SetActive(Saliendo);
        EntrandooSaliendo = false;
    }


    void ZoomCambiado(float valor, PTWZoomSync PTWZoom)
    {
        // Maps the animated fraction to pixels: 0.5 on a width of 300 puts x at 150.
        MyRect.anchoredPosition = new Vector2(valor * MyRect.rect.width, MyRect.anchoredPosition.y);
    }

    public void BuscarUsuarios_Click()
    {
        Buscar();
    }
    void Buscar()
    {
        // The cover stays up until BuscarOK or BuscarKO hides it.
        TaparTodo.gameObject.SetActive(true);

        // Any previous request object is disposed and dropped before the first page is requested
        // again.
        if (Http != null)
        {
            Http.Dispose();
            Http = null;
        }

        // The first page starts at index 0 and is sized to the number of visible cells.
        CentroUsuarios_DameElementos(0, CentroUsuarios.EnhancedScroller.NumeroCeldasVisibles);
    }

    private void CentroUsuarios_DameElementos(int index, int NuemorElementos)
    {
        DebugPTW.Log(index);
        // Sends the user id, the search text and the Amigos tab as an int, plus the page window
        // from SetPaginador.
        Http = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/BuscarUsuario.aspx");
        Http.SetPaginador(index, NuemorElementos);
        Http.AddField("IDS", Ologin.IDUsuario);
        Http.AddField("NP", BuscarUsuarios.text);
        Http.AddField("F", PanelUsuarioTab.Amigos.ToInt());
        Http.Send(true, BuscarOK, BuscarKO);
    }

    private void BuscarKO(string result, HTTPPTW HTTPPTW)
    {
        TaparTodo.SetActive(false);
        // Sets DirtyAddDatos on failure too, just as a successful append does.
        CentroUsuarios.DirtyAddDatos = true;
        HelperNetWork.MsgBox_Iniciar(this.gameObject, "Users Panel ", "Server Error ... try again later!!!", MsgboxIcon.Error, MsgboxButtons.OK, "HideMSGBOX_MSG");
    }

    private void BuscarOK(string result, HTTPPTW HTTPPTW)
    {
        TaparTodo.SetActive(false);
        // The reply is split on '#': part 0 is the status, and part 1 is base64 that decodes to
        // XML. Any status other than "OK" shows the error box.
        var Respuesta = result.Split("#");
        if (Respuesta[0] == "OK")
        {
            var dameDatos = Respuesta[1].Decode64toString();

            // The first page replaces the list and reinitialises CentroUsuarios. Later pages are
            // parsed into a temporary collection with the same tab and appended.
            if (HTTPPTW.PaginaInicial)
            {
                Usuarios.FromXML(dameDatos);
                CentroUsuarios.Init(Usuarios, true);

            }
            else
            {
                var UsuariosTmed = new Usuarios(Usuarios.PanelUsuarioTab);
                UsuariosTmed.FromXML(dameDatos);
                Usuarios.AddRange(UsuariosTmed);
                CentroUsuarios.DirtyAddDatos = true;
            }


        }
        else
        {
            HelperNetWork.MsgBox_Iniciar(this.gameObject, "Users Panel ", "Error !!!", MsgboxIcon.Error, MsgboxButtons.OK, "HideMSGBOX_MSG");
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!EntrandooSaliendo)
        {
            Hide();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!EntrandooSaliendo)
        {
            Show();
        }
    }
}
