/*
 * Panel that searches users by name for the selected tab and fills a CentroUsuariosController with
 * the results page by page. A search starts from the text field or from a tab change. Further
 * pages are requested when the list raises DameElementos. Both kinds of request post to the
 * user-search form with an offset and a page size. BuscarOK replaces the list for the first page
 * and appends any later page.
 */
using PorralCore;
using System;
using TMPro;
using UIWidgets;
using UnityEngine;

public class PanelCentroUsuariosController : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent<ProfileIconData> AmigosClick;
    public UnityEngine.Events.UnityEvent<ProfileIconData> FollowingClick;
    public UnityEngine.Events.UnityEvent<ProfileIconData> VerSIXs;

    public CentroUsuariosController CentroUsuarios;
    public Usuarios Usuarios;
    public Tabs Tabs;
    public PanelUsuarioTab TabIndex;
    public TMP_InputField BuscarUsuarios;
    public HTTPPTW Http;
    public GameObject TaparTodo;
    public string IDUsuario;

    /// <summary>
    /// Starts true, so tab selection events are ignored until Init has set up a list.
    /// </summary>
    private bool Cancel = true;


    private void Awake()
    {
        CentroUsuarios.VerSIXs += CentroUsuarios_VerSIXs;
        CentroUsuarios.DameElementos += CentroUsuarios_DameElementos;
    }

    private void CentroUsuarios_VerSIXs(ProfileIconData data)
    {
        VerSIXs?.Invoke(data);
    }

    /// <summary>
    /// Uses the tab already stored in TabIndex and the logged-in user's id.
    /// </summary>
    public void Init()
    {
        Init(TabIndex, Ologin.IDUsuario);

    }

    public void Init(PanelUsuarioTab TabIndex, string IDusuario)
    {
        // A new Usuarios list is made for the tab; the list view is filled only when a search
        // reply arrives.
        this.Usuarios = new Usuarios(TabIndex);
        this.Cancel = false;
        this.TabIndex = TabIndex;
        this.IDUsuario = IDusuario;
        this.Tabs.SelectTab(TabIndex.ToInt());
        this.Show();
    }




    public void BuscarUsuarios_Change()
    {
        Buscar();
    }

    public void OnTab_Selected(int index)
    {
        if (!this.Cancel)
        {
            TabIndex = (PanelUsuarioTab)index;
            Buscar();
        }
    }


    /// <summary>
    /// Sends the search text as NP and the tab's integer as F, along with the paging offset and
    /// count.
    /// </summary>
    private void CentroUsuarios_DameElementos(int index, int NuemorElementos)
    {
        DebugPTW.Log(index);
        this.Http = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/BuscarUsuario.aspx");
        this.Http.SetPaginador(index, NuemorElementos);
        this.Http.AddField("IDS", IDUsuario);
        this.Http.AddField("NP", this.BuscarUsuarios.text);
        this.Http.AddField("F", this.TabIndex.ToInt());
        this.Http.Send(true, new HTTPPTW.DelegadoOK(this.BuscarOK), new HTTPPTW.DelegadoError(this.BuscarKO), null);
    }

    /// <summary>
    /// Disposes any request still held in Http, then starts over from index 0 with a page size
    /// equal to the visible row count.
    /// </summary>
    private void Buscar()
    {
        TaparTodo.gameObject.SetActive(true);
        if (this.Http != null)
        {
            this.Http.Dispose();
            this.Http = null;
        }
        CentroUsuarios_DameElementos(0, this.CentroUsuarios.EnhancedScroller.NumeroCeldasVisibles);
    }

    /// <summary>
    /// Sets DirtyAddDatos again so the scroller can ask for the page later.
    /// </summary>
    private void BuscarKO(string result, HTTPPTW HTTPPTW)
    {
        TaparTodo.SetActive(false);
        CentroUsuarios.DirtyAddDatos = true;
        HelperNetWork.MsgBox_Iniciar(gameObject, "Users Panel ", "Server Error ... try again later!!!", MsgboxIcon.Error, MsgboxButtons.OK, "HideMSGBOX_MSG", "");

    }


    private void BuscarOK(string result, HTTPPTW HTTPPTW)
    {
        TaparTodo.SetActive(false);
        // The reply is a status and a Base64 payload joined by '#'. For example, "OK#..." gives
        // partes[0] "OK" and partes[1] the encoded XML.
        String[] partes = result.Split("#");
        if (partes[0] == "OK")
        {
            string xml = partes[1].Decode64toString();
            // A first page replaces the list's contents and reinitialises the view with a paging
            // reset. A later page is parsed into a separate list for the same tab and then
            // appended.
            if (HTTPPTW.PaginaInicial)
            {
                this.Usuarios.FromXML(xml, true);
                this.CentroUsuarios.Init(this.Usuarios, true);
            }
            else
            {
                var lista = new Usuarios(this.Usuarios.PanelUsuarioTab);
                lista.FromXML(xml, true);
                this.Usuarios.AddRange(lista);
                this.CentroUsuarios.DirtyAddDatos = true;
            }
        }
        else
        {
            HelperNetWork.MsgBox_Iniciar(gameObject, "Users Panel ", "Error !!!", MsgboxIcon.Error, MsgboxButtons.OK, "HideMSGBOX_MSG", "");
        }


    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

}
