/*
 * A Unity component that runs a paged search for items on a server and keeps a reusable pool of
 * RecienteItemController rows in sync with the results. A search posts form fields through
 * HTTPPTW. The OK reply is split on '#', decoded and parsed into a paginator node and a run of SIX
 * nodes, each bound to a pooled row, and then a coroutine loads every row's thumbnail from the
 * local cache or the server. The Show overloads all lead to one five-argument Show. That Show
 * either runs a search or, given a user ID, asks for one item's info and hands it straight to
 * cargando_UI for loading. Awake wires this component to events from cargando_UI, the scroll
 * paginator and the toggle controller, and the download event is raised again with the stored
 * Merge flag and the Fast toggle added.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;
using TMPro;
using PorralCore;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Video;
using System;

/// <summary>
/// Searches read shared state from the fields below: the page index, the sort order, the
/// recycle-bin flag and the name inputs. Buttons and event handlers change that state and then call
/// Buscar_Click.
/// </summary>
public class RecientesController : MonoBehaviour
{
    
    public GameObject PanelInfoExtendPrefab;
    /// <summary>
    /// Filled on the first read of PanelInfoExtend and then reused, so every pooled row gets the
    /// same instance through Init.
    /// </summary>
    private GameObject _PanelInfoExtend = null;

    public PanelMetaversesToggleController PanelMetaversesToggleController;

    /// <summary>
    /// Lazy getter: the prefab is instantiated under this object's transform only while the cached
    /// reference is null.
    /// </summary>
    public GameObject PanelInfoExtend
    {
        get
        {
            if (_PanelInfoExtend == null)
            {
                _PanelInfoExtend = Instantiate(PanelInfoExtendPrefab, this.gameObject.transform);
            }
            return _PanelInfoExtend;
        }

        
    }

    /// <summary>
    /// UpdateRecientes gives these images the current hue and gives the Inverse list the mirrored
    /// hue 1 - h.
    /// </summary>
    public List<Image> ImagenesCambiarColor = new List<Image>();
    public List<Image> ImagenesCambiarColor_Inverse = new List<Image>();
    /// <summary>
    /// Scales the hue step: each UpdateRecientes call adds 0.1 * divisor, so the default 0.1
    /// advances the offset by 0.01 per call.
    /// </summary>
    public float divisor = 0.1f;
    /// <summary>
    /// Pool of result rows. It grows when a reply has more items than rows, and nothing here
    /// removes rows, so rows past the current result count stay hidden.
    /// </summary>
    public List<RecienteItemController> Recientes = new List<RecienteItemController>();
    public List<Vector3> OffSetColor = new List<Vector3>();
    public Promociones promociones;
    public HTTPPTW HTTPRecientes;
    public ShareLinkController ShareLinkController;
    public PatrocinadosController Patrocinados;
    public GameObject PanelAutoCargarSIX;
    public GameObject AutoCargarSIXError;
    public TextMeshProUGUI LabelAutoCargar;
    public GameObject LoadAnimSix;
    public GameObject PapeleraReciclajePanel;
    public Toggle Eliminados;
    /// <summary>
    /// Page index sent as PI. Buscar resets it to 0 and a paginator click sets it; the other search
    /// triggers keep the current page.
    /// </summary>
    public int IndexSeleccionado = 0;
    public TipoOrdenBusquedaSix TipoOrdenBusquedaSix= TipoOrdenBusquedaSix.Visualizaciones;
    public Toggle Fast;
    public ConectandoServidorController ConectandoServidor;
    public GameObject CanvasLogin, 
                      PanelColoresCargaEscena, 
                      PanelFondoLogin, 
                      PanelFondoRecientes;
    public Image PanelBurcarMaterial;
    public cargando_UI cargando_UI;
    public RecienteItemController RecienteItemController;
    public Transform Content;
    public InputField Usuario, NombreSIX;
    public ScrollViewSmoothWhelMousePTWController ScrollView;
    /// <summary>
    /// Grows without bound; only its remainder modulo Modulo is used as the hue.
    /// </summary>
    private float indexOffsetColor = 0;
    public float Modulo = 1f;
    public bool UpdateEnabled = true;
    public HSBColor ColorFrom;
    public HSBColor ColorTo;
    public float AlphaPanelBuscarMaterial_Alpha = 0.85f;
    /// <summary>
    /// Stored by the five-argument Show and passed along with every downloaded file through
    /// DescargadoFicheroMM.
    /// </summary>
    bool Merge = false;
    /// <summary>
    /// Set by Show from the "_TintColor" property name, so UpdateRecientes writes the intended
    /// shader property only after Show has run once.
    /// </summary>
    int PanelBuscarMaterialID = 0;
    /// <summary>
    /// When true, searches send the logged-in user name in place of the Usuario field's text.
    /// </summary>
    bool ViendoPapeleraReciclaje=false;

    private void Start()
    {
        // Hides the template row that every pooled row is cloned from.
        if (this.RecienteItemController != null)
            this.RecienteItemController.Hide();
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Clears the name filter and searches the given user's items; the page index is left as it
    /// was.
    /// </summary>
    internal void VerSixAmigo(string nombreUsuario)
    {
        Usuario.text = nombreUsuario;
        NombreSIX.text = "";
        Buscar_Click();
    }

    /// <summary>
    /// Each sort button changes only the order code sent as "ord" and searches again on the same
    /// page.
    /// </summary>
    public void OrdenacionFecha_click()
    {
        TipoOrdenBusquedaSix = TipoOrdenBusquedaSix.Fecha;
        Buscar_Click();
    }

    public void OrdenacionVisualizaciones_click()
    {
        TipoOrdenBusquedaSix = TipoOrdenBusquedaSix.Visualizaciones;
        Buscar_Click();
    }

    public void OrdenacionLikes_click()
    {
        TipoOrdenBusquedaSix = TipoOrdenBusquedaSix.Likes;
        Buscar_Click();
    }

    public void OrdenacionDisLikes_click()
    {
        TipoOrdenBusquedaSix = TipoOrdenBusquedaSix.Dislikes;
        Buscar_Click();
    }
    /// <summary>
    /// Stores the item in Ologin before hiding the list, then hands the history files and photo to
    /// cargando_UI.
    /// </summary>
    internal void CargarSixFromHistorial(FilesItemHistory Files, RecienteItem_Data ItemData, Texture Foto)
    {
        Ologin.RecienteItem_Data = ItemData;
        Hide();
        cargando_UI.Show();
        cargando_UI.CargarFicheroFromHistorial(Files, ItemData, Foto);
    }

    /// <summary>
    /// Fills the user field and activates the panel without starting a search.
    /// </summary>
    public void InitSixsUsuario()
    {
        Usuario.text = Ologin.NombreUsuario_Login;
        this.gameObject.SetActive(true);
    }

    public void MySixs_Click()
    {
        Usuario.text = Ologin.NombreUsuario_Login;
        Buscar_Click();
    }

    public void AllSixs_Click()
    {
        Usuario.text = "";
        Buscar_Click();
    }

    /// <summary>
    /// Every UI-driven search goes through here with the recycle-bin toggle as the deleted flag and
    /// the template flag off.
    /// </summary>
    public void Buscar_Click()
    {
        BuscarPresentacion(false, true, Eliminados.isOn);
    }

    
    public IEnumerator CargarMiniaturas()
    {
        for (int i = 0; i < Recientes.Count; i++)
        {
            bool error = false;
            string URLCargar = "";
            bool FicheroenCache = false;
            string NombreFoto = "";
            // An exception while building the URL marks the row with an error, and that row is
            // skipped rather than stopping the loop.
            try
            {
                ConectandoServidor.Progreso.value = (float)i / (float)Recientes.Count;
                NombreFoto = Recientes[i].RecienteItem_Data.IDSix1 + ".jpg";
                FicheroenCache = HelperCache.FicheroEnCache(NombreFoto, "miniaturas", Recientes[i].RecienteItem_Data.MiniaturaKB);
                    if (!FicheroenCache)
                    {
                        URLCargar = helperPTW.ServidorURL + "/SIX/presentaciones/" + Recientes[i].RecienteItem_Data.IDusuario + "/Sixs/" + Recientes[i].RecienteItem_Data.IDSix1 + "/" + NombreFoto;
                    }
                    else
                    {
                        URLCargar = "file://" + HelperCache.CrearPathFichero(HelperCache.CacheFolderPath("miniaturas"), NombreFoto);
                    }
            }
            catch (System.Exception)
            {
                error = true;
            }
                
            if (!error)
            { 
                WWW www = new WWW(URLCargar);
                // Polls the request once per frame end until it finishes.
                while (!www.isDone)
                {
                    yield return new WaitForEndOfFrame();
                }

                try
                {
                    if (www.error != "")
                    {
                        Texture2D t2d = new Texture2D(0, 0);
                        www.LoadImageIntoTexture(t2d);
                        // A texture that failed to decode is replaced by a clone of the shared
                        // placeholder texture.
                        if (t2d.Isnull())
                            t2d = helperPTW.Texturanula.Clone();
                        // The row's previous texture is disposed before the new one is assigned,
                        // so repeated searches do not keep old textures alive.
                        Recientes[i].IconoPresentacionDisposeTexture();
                        Recientes[i].IconoPresentaciontexture = t2d;
                        // Only textures that were downloaded are written to the cache; those read
                        // from the cache are not written back.
                        if (!FicheroenCache && (!t2d.Isnull()))
                            HelperCache.GuardarTextureenCache(t2d, NombreFoto, "miniaturas", 75, true);
                    }
                    else
                        Recientes[i].IconoPresentaciontexture = helperPTW.Texturanula.Clone();
                }
                catch (System.Exception)
                {
                }
            }
        }

        // Profile photos are loaded in a second pass after all thumbnails. Each call is wrapped
        // separately, so one failing row does not block the rest.
        for (int i = 0; i < Recientes.Count; i++)
        {
            try
            {
                Recientes[i].CargarFotoProfile();
            }
            catch (System.Exception)
            {
            }
        }

        // Hides the loading panel that BuscarPresentacion shows. Because RecientesOK starts this
        // coroutine on both branches, the panel also closes after a non-OK reply.
        ConectandoServidor.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the user panel on the Amigos tab for the clicked profile. Listeners are cleared before
    /// VerSix is added, so repeated clicks never stack duplicate handlers.
    /// </summary>
    public void Amigos_Click(ProfileIconData ProfileIconData)
    {
        HelperNetWork.PanelCentroUsuariosController.Init(PanelUsuarioTab.Amigos, ProfileIconData.IDusuario);
        HelperNetWork.PanelCentroUsuariosController.VerSIXs.RemoveAllListeners();
        HelperNetWork.PanelCentroUsuariosController.VerSIXs.AddListener(VerSix);

    }

    /// <summary>
    /// Same pattern as Amigos_Click, for the Following tab.
    /// </summary>
    public void Following_Click(ProfileIconData ProfileIconData)
    {

        HelperNetWork.PanelCentroUsuariosController.Init(PanelUsuarioTab.Following, ProfileIconData.IDusuario);
        HelperNetWork.PanelCentroUsuariosController.VerSIXs.RemoveAllListeners();

        HelperNetWork.PanelCentroUsuariosController.VerSIXs.AddListener(VerSix);

    }

    /// <summary>
    /// Same pattern as Amigos_Click, for the Followers tab.
    /// </summary>
    public void Followers_Click(ProfileIconData ProfileIconData)
    {
        HelperNetWork.PanelCentroUsuariosController.Init(PanelUsuarioTab.Followers, ProfileIconData.IDusuario);
        HelperNetWork.PanelCentroUsuariosController.VerSIXs.RemoveAllListeners();

        HelperNetWork.PanelCentroUsuariosController.VerSIXs.AddListener(VerSix);

    }

    /// <summary>
    /// Closes the user panel and lists the chosen user's items.
    /// </summary>
    void VerSix(ProfileIconData ProfileIconData)
    {
        HelperNetWork.PanelCentroUsuariosController.Hide();
        Usuario.text = ProfileIconData.NombreUsuario;
        Buscar_Click();
    }

    /// <summary>
    /// Posts the search and returns at once; results arrive in RecientesOK and failures in
    /// RecientesKO.
    /// </summary>
    public void BuscarPresentacion(bool FromPlantilla, bool VerSoloMisPlantillas, bool eliminado)
    {
        // Makes sure the scroll view has a row to work with before EPP is read.
        CalcularelementosPorPagina();
        // The parameter is overwritten, so the "VerSoloMisPlantillas" field is always sent as "1".
        VerSoloMisPlantillas = true;
        string URLForm = helperPTW.ServidorURL;
        string CodigoaEncriptar = "usernameSIX=" + helperPTW.Encode64(ViendoPapeleraReciclaje ? Ologin.NombreUsuario_Login : Usuario.text)+"&Sixname="+helperPTW.Encode64(NombreSIX.text)+ "&useridLogin=" + helperPTW.Encode64(Ologin.IDUsuario) +
            "&plantilla=" + (FromPlantilla ? "1" : "0") + "&VerSoloMisPlantillas=" + (VerSoloMisPlantillas ? "1" : "0") + "&mm=" + helperPTW.Encode64("1") + "&PI="+ IndexSeleccionado.ToString() + "&EPP="+ CalcularelementosPorPagina() + "&del="+eliminado.ToStringPTW("1")+"&ord="+ TipoOrdenBusquedaSix.ToInt().ToString();
        string URLForm1 = URLForm + "/formularios/account/social/BuscarSIX1.aspx?";
        // Any earlier request is disposed before the new one replaces it.
        if (HTTPRecientes != null) HTTPRecientes.Dispose();
        HTTPRecientes = new HTTPPTW(URLForm1);
        HTTPRecientes.AddField("usernameSIX", ViendoPapeleraReciclaje ? Ologin.NombreUsuario_Login : Usuario.text);
        HTTPRecientes.AddField("Sixname", NombreSIX.text);
        HTTPRecientes.AddField("useridLogin", Ologin.IDUsuario);
        HTTPRecientes.AddField("plantilla", (FromPlantilla ? "1" : "0"),false);
        HTTPRecientes.AddField("VerSoloMisPlantillas", (VerSoloMisPlantillas ? "1" : "0"),false);
        HTTPRecientes.AddField("mm", "1");
        HTTPRecientes.AddField("PI", IndexSeleccionado.ToString(),false);
        // EPP is the page size returned as a string by CalcularelementosPorPagina.
        HTTPRecientes.AddField("EPP", CalcularelementosPorPagina(), false);
        HTTPRecientes.AddField("del", eliminado.ToStringPTW("1"), false);
        HTTPRecientes.AddField("ord", TipoOrdenBusquedaSix.ToInt().ToString(), false);
        // The public or user choice from the toggle controller is sent as the text of its bool
        // value.
        HTTPRecientes.AddField("MetaversosPublicos", PanelMetaversesToggleController.MetaversosPublicos.ToString(), false);
        HTTPRecientes.Send(true, RecientesOK, RecientesKO
        );
        ConectandoServidor.Show("Loading...", "Aceptar", false, true);
        // All rows are hidden while the request runs, so old results are not shown next to the new
        // ones.
        for (int i = 0; i < Recientes.Count; i++)
        {
            Recientes[i].Hide();
        }
    }
    /// <summary>
    /// Any transport failure shows one generic connection message box.
    /// </summary>
    void RecientesKO(string result, HTTPPTW HTTPPTW)
    {
        HelperCache.MsgBox_Iniciar(null, "Connection Error", "Server or Conecction Error, check internet conection and try later!!!");
    }
    /// <summary>
    /// Expects "OK#&lt;base64 XML&gt;". Nodo is called again after each node, and the loop runs
    /// until the parser reaches EOF. For example, 3 SIX nodes with 5 pooled rows reuse and show
    /// rows 0 to 2 and leave 3 and 4 hidden, while 12 nodes with 10 rows clone and Init two new
    /// rows under Content.
    /// </summary>
    void RecientesOK(string result, HTTPPTW HTTPPTW)
    {
        if (result.Split("#".ToCharArray())[0] == "OK")
        {
            PTW_XML ptw_XML = new PTW_XML(helperPTW.Decode64toString(result.Split("#".ToCharArray())[1]));
            string Nodo1 = ptw_XML.Nodo("Paginador","","0",true);
            // The paginator is rebuilt from its node, with the current page index passed in.
            ScrollView.Paginador.FromXML(Nodo1, ScrollView, IndexSeleccionado);
            Nodo1 = ptw_XML.Nodo("SIX", "", "0", true);
            int i = 0;
            while (!ptw_XML.EOF)
            {
                RecienteItemController RecienteItemController;
                if (i >= Recientes.Count)
                {
                   RecienteItemController = Instantiate(this.RecienteItemController, Content.transform);
                    RecienteItemController.Init(this, PanelInfoExtend);
                    Recientes.Add(RecienteItemController);
                }
                else
                {
                    RecienteItemController = Recientes[i];
                }
                RecienteItemController.Show();
                RecienteItemController.FromXML(Nodo1);
                
                Nodo1 = ptw_XML.Nodo("SIX", "", "0", true);
                i++;
            }
            // The content size is recalculated after all rows are filled, so the scroll range
            // matches the number of rows shown.
            ScrollView.UpdateContentSize(true);
            // The promotions node is read after the SIX loop has finished, and it is passed to the
            // sponsored controller together with this instance.
            CargarPromos( ptw_XML.Nodo("Promociones", "", "0", true));
           
        }
        else
            DebugPTW.LogError(result);

        // Starts loading thumbnails whatever the reply was.
        StartCoroutine(CargarMiniaturas());
    }

    void CargarPromos(string xml)
    {
        Patrocinados.CargarPromos(xml, this);
    }
    /// <summary>
    /// GET form of the search. The query string is sent with an "rgbk" value made by
    /// helperPTW.has.Encode64 from the same string. Rows are hidden only after the response
    /// arrives, and new rows are cloned next to the template without a call to Init.
    /// </summary>
    public IEnumerator BuscarPresentacionOld(bool FromPlantilla, bool VerSoloMisPlantillas, bool eliminado)
    {
        VerSoloMisPlantillas = true;
        string URLForm = helperPTW.ServidorURL;
        string CodigoaEncriptar = "usernameSIX=" + helperPTW.Encode64(ViendoPapeleraReciclaje ? Ologin.NombreUsuario_Login : Usuario.text) + "&Sixname=" + helperPTW.Encode64(NombreSIX.text) + "&useridLogin=" + helperPTW.Encode64(Ologin.IDUsuario) +
            "&plantilla=" + (FromPlantilla ? "1" : "0") + "&VerSoloMisPlantillas=" + (VerSoloMisPlantillas ? "1" : "0") + "&mm=" + helperPTW.Encode64("1") + "&PI=" + IndexSeleccionado.ToString() + "&EPP=" + CalcularelementosPorPagina() + "&del=" + eliminado.ToStringPTW("1") + "&ord=" + TipoOrdenBusquedaSix.ToInt().ToString();
        string URLForm1 = URLForm + "/formularios/account/social/BuscarSIX1.aspx?";

        ConectandoServidor.Show("Loading...", "Aceptar", false, true);
        string Hash = helperPTW.has.Encode64(CodigoaEncriptar);
        string CodigoaEnviar = CodigoaEncriptar;
        CodigoaEnviar += "&rgbk=" + Hash;
        DebugPTW.Log(URLForm1 + CodigoaEnviar);
        WWW www = new WWW(URLForm1 + CodigoaEnviar);
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        for (int i = 0; i < Recientes.Count; i++)
        {
            Recientes[i].Hide();
        }
        if (www.text.Split("#".ToCharArray())[0] == "OK")
        {
            PTW_XML ptw_XML = new PTW_XML(helperPTW.Decode64toString(www.text.Split("#".ToCharArray())[1]));
            string Nodo1 = ptw_XML.Nodo("Paginador", "", "0", true);
            ScrollView.Paginador.FromXML(Nodo1, ScrollView, IndexSeleccionado);
            Nodo1 = ptw_XML.Nodo("SIX", "", "0", true);
            int i = 0;
            while (!ptw_XML.EOF)
            {
                RecienteItemController RecienteItemController;
                if (i >= Recientes.Count)
                {
                    RecienteItemController = Instantiate(this.RecienteItemController, this.RecienteItemController.transform.parent);
                    Recientes.Add(RecienteItemController);
                }
                else
                {
                    RecienteItemController = Recientes[i];
                }
                RecienteItemController.Show();
                RecienteItemController.FromXML(Nodo1);
                
                Nodo1 = ptw_XML.Nodo("SIX", "", "0", true);
                i++;
            }
            ScrollView.UpdateContentSize(true);
        }
        else
            DebugPTW.LogError(www.text);
        StartCoroutine(CargarMiniaturas());
    }

    /// <summary>
    /// Opens the share dialog for one item.
    /// </summary>
    internal void ShowSharedLink(RecienteItem_Data recienteItem_Data)
    {
        ShareLinkController.Init(recienteItem_Data);
    }

    

    /// <summary>
    /// If the scroll view has no Item, one row is cloned, initialized and added to the pool. The
    /// returned page size is EPP truncated to an int, so 7.8 becomes "7". BuscarPresentacion calls
    /// this three times per search.
    /// </summary>
    string CalcularelementosPorPagina()
    {
        if (ScrollView.Item == null)
        {
            RecienteItemController RecienteItemController = Instantiate(this.RecienteItemController, Content.transform);
            RecienteItemController.Init(this, PanelInfoExtend);
            Recientes.Add(RecienteItemController);
        }
        return ((int)(ScrollView.EPP)).ToString();
    }

    /// <summary>
    /// Updates only the first row whose IDSix1 matches; the row's old texture is not disposed here.
    /// </summary>
    public void UpdateMiniatura(Texture2D tex, string IDSix)
    {
        for (int i = 0; i < Recientes.Count; i++)
        {
            if (Recientes[i].RecienteItem_Data.IDSix1 == IDSix)
            {
                Recientes[i].IconoPresentaciontexture = tex;
                return;
            }
        }
    }

    /// <summary>
    /// Stores the chosen item in Ologin, hides the list and asks cargando_UI to download the file.
    /// </summary>
    public void CargarSIX(RecienteItem_Data RecienteItemData)
    {
        Ologin.RecienteItem_Data = RecienteItemData;
        Hide();
        cargando_UI.Show();
        cargando_UI.CargarFichero(RecienteItemData);
    }
    /// <summary>
    /// Removes only the cargando_UI subscription; the paginator and toggle handlers added in Awake
    /// stay attached.
    /// </summary>
    void OnDestroy()
    {
        cargando_UI.DescargadoFicheroMM -= Cargando_UI_DescargadoFicheroMM;
    }
    private void Awake()
    {
       
        // Needed for file downloads to reach subscribers of DescargadoFicheroMM.
        cargando_UI.DescargadoFicheroMM += Cargando_UI_DescargadoFicheroMM;
        ScrollView.PaginadorClick_Event += ScrollView_PaginadorClick_Event;

        PanelMetaversesToggleController.PublicMetaversosSeleccionado += PanelMetaversesToggleController_PublicMetaversosSeleccionado;
        PanelMetaversesToggleController.UserMetaversosSeleccionado += PanelMetaversesToggleController_UserMetaversosSeleccionado;

    }

    /// <summary>
    /// Both toggle handlers clear the user filter and search again without resetting the page.
    /// </summary>
    private void PanelMetaversesToggleController_UserMetaversosSeleccionado()
    {
        Usuario.text = "";
        Buscar_Click();
    }

    private void PanelMetaversesToggleController_PublicMetaversosSeleccionado()
    {
        Usuario.text = "";
        Buscar_Click();
    }

    /// <summary>
    /// Stores the clicked page number and searches for that page.
    /// </summary>
    private void ScrollView_PaginadorClick_Event(PaginadorITEMPTW_Controller item)
    {
        IndexSeleccionado = item.Index;
        Buscar_Click();
    }

    /// <summary>
    /// A fresh search always starts from the first page.
    /// </summary>
    public void Buscar()
    {
        IndexSeleccionado = 0;
        Buscar_Click();
    }

    /// <summary>
    /// Carries cargando_UI's arguments plus this component's Merge flag and the state of the Fast
    /// toggle.
    /// </summary>
    public delegate void DescargadoFicheroMMDelegado(byte[] Fichero, byte[] FicheroEnviroment, RecienteItem_Data RecienteItem_Data, bool Merge, ProgresoPTW Progreso1, ProgresoPTW Progreso3, ProgresoPTW Progreso2, bool Fast);
    public event DescargadoFicheroMMDelegado DescargadoFicheroMM;
    /// <summary>
    /// Forwards the download, keeping the order Progreso1, Progreso3, Progreso2; nothing is raised
    /// when no one is subscribed.
    /// </summary>
    private void Cargando_UI_DescargadoFicheroMM(byte[] Fichero, byte[] FicheroEnviroment, RecienteItem_Data RecienteItem_Data, ProgresoPTW Progreso1, ProgresoPTW Progreso3, ProgresoPTW Progreso2)
    {
        if (DescargadoFicheroMM != null)
            DescargadoFicheroMM(Fichero, FicheroEnviroment, RecienteItem_Data, Merge, Progreso1, Progreso3, Progreso2,Fast.isOn);
    }

    /// <summary>
    /// Clears the portal-loading flag and closes both the loader and the list.
    /// </summary>
    public void FinCargaFichero()
    {
        HelperNetWork.CargandoSIXFromPortalSix = false;
        cargando_UI.Hide();
        Hide();

    }

    /// <summary>
    /// The lobby connection is stored after Show, because Show sets LobbyConexionActiva to null.
    /// </summary>
    public void ShowFromLobbyConexion(LobbyConexion lobbyconexion)
    {
        Show(false, false, lobbyconexion.IDusuarioCreador, lobbyconexion.IDSIX, false);
        HelperNetWork.LobbyConexionActiva = lobbyconexion;
    }
    /// <summary>
    /// Ignored while the panel is already active in the hierarchy, so an open list is not reloaded.
    /// </summary>
    public void ShowFromPortal(string IDusuario, string IDSix1)
    {
        if(!gameObject.activeInHierarchy)
        Show(false, false, IDusuario, IDSix1,true);
    }
    /// <summary>
    /// Parses the share link into ArgumentosSIX, loads from the IDs it yields and then clears the
    /// arguments.
    /// </summary>
    public void ShowFromportal(string ShareLink)
    {
        ArgumentosSIX.CargarArgumentos(ShareLink);
        ShowFromPortal(ArgumentosSIX.IDusuario,ArgumentosSIX.IDSix1);
        ArgumentosSIX.Clear();
    }




    public delegate void ShowRecientesControllerDelegado();
    public delegate void CrearNuevoMMDelegado();
    public event CrearNuevoMMDelegado CrearNuevoEvent;

    public event ShowRecientesControllerDelegado ShowRecientesEvent;

   
    /// <summary>
    /// Reuses the Merge value stored by the last full Show call.
    /// </summary>
    public void Show()
    {
        Show(Merge);
    }

    public void Show(bool Merge)
    {
        
        Show(Merge, true);
    }
    /// <summary>
    /// Pending ArgumentosSIX values take priority, and they turn a plain Show into a direct
    /// auto-load of that item.
    /// </summary>
    public void Show(bool Merge, bool ShowCancelButton)
    {
        if (!ArgumentosSIX.ExistenArgumentos)
        {
            Show(Merge, ShowCancelButton, "", "", false);

        }
        else
        {
            Show(Merge, ShowCancelButton, ArgumentosSIX.IDusuario, ArgumentosSIX.IDSix1, false);
        }
    }
    
    /// <summary>
    /// Resets lobby state, switches on the canvas and the list background, and then picks a branch.
    /// An empty user ID runs a normal search, and anything else loads that one item directly.
    /// </summary>
    public void Show(bool Merge, bool ShowCancelButton, string IDusuario, string IDSix1, bool FromPortal)
    {
        HelperNetWork.LobbyConexionActiva = null;
        LoadAnimSix.gameObject.SetActive(false);
        this.Merge = Merge;
        PanelBuscarMaterialID = Shader.PropertyToID("_TintColor");
        cargando_UI.Show(ShowCancelButton, FromPortal);
        CanvasLogin.SetActive(true);
        gameObject.SetActive(true);
        PanelFondoLogin.SetActive(false);
        PanelFondoRecientes.SetActive(true);
        PanelColoresCargaEscena.SetActive(false);
        if (IDusuario == "")
        {
            PanelAutoCargarSIX.SetActive(false);
            Buscar_Click();
        }
        else
            AutoCargarSIX(IDSix1, IDusuario);

        // Auto-save stays off while the list is open; Close_Click turns it back on.
        helperPTW.CintaMain_MeshEditor.PanelTipoSelector.DesActivarAutoGuardado();

    }

    /// <summary>
    /// Shows the auto-load panel unless a portal load is already running, and posts "user#six" as
    /// the code for the item's info.
    /// </summary>
    private void AutoCargarSIX(string IDSix1, string IDusuario)
    {
        AutoCargarSIXError.SetActive(false);
        if (HelperNetWork.CargandoSIXFromPortalSix)
        {
            PanelAutoCargarSIX.SetActive(false);
        }
        else
        {
            
            PanelAutoCargarSIX.SetActive(true);
        }
        HTTPPTW HTTPPTW = new HTTPPTW(helperPTW.ServidorURL + "/formularios/account/social/DameSIXInfo.aspx");
        HTTPPTW.AddField("code", IDusuario + "#" + IDSix1);
        HTTPPTW.Send(true, RecienteItemdataOK, RecienteItemdataError);
    }

    /// <summary>
    /// Shows the raw failure text in the auto-load panel.
    /// </summary>
    private void RecienteItemdataError(string result, HTTPPTW HTTPPTW)
    {
        LabelAutoCargar.text= result ;
        AutoCargarSIXError.SetActive(true);
    }

    /// <summary>
    /// Expects "OK#&lt;base64 XML&gt;" on success; on any other first part, the second part is
    /// decoded and shown as the error text.
    /// </summary>
    private  void RecienteItemdataOK(string result, HTTPPTW HTTPPTW)
    {
        string[] parametros = result.Split("#");
        if (parametros[0] == "OK")
        {
            RecienteItem_Data RecienteItem_Data = new RecienteItem_Data();
            RecienteItem_Data.FromXML(parametros[1].Decode64toString());
            TimingPTW.RunCoroutine(CargarMiniaturaAutoSIX(RecienteItem_Data));
        }
        else
        {
            LabelAutoCargar.text = parametros[1].Decode64toString();
            AutoCargarSIXError.SetActive(true);

        }

    }

    /// <summary>
    /// Runs through TimingPTW and yields 0f each frame until the request ends. A null or empty
    /// error counts as success, and after the image is resolved the item is loaded through
    /// CargarSIX and the pending arguments are cleared.
    /// </summary>
    public IEnumerator<float> CargarMiniaturaAutoSIX(RecienteItem_Data RecienteItem_Data)
    {
        string URLCargar = "";
        string NombreFoto = RecienteItem_Data.IDSix1 + ".jpg";
        bool FicheroenCache = HelperCache.FicheroEnCache(NombreFoto, "miniaturas", RecienteItem_Data.MiniaturaKB);
        if (!FicheroenCache)
        {
            URLCargar = helperPTW.ServidorURL + "/SIX/presentaciones/" + RecienteItem_Data.IDusuario + "/Sixs/" + RecienteItem_Data.IDSix1 + "/" + NombreFoto;
        }
        else
        {
            URLCargar = "file://" + HelperCache.CrearPathFichero(HelperCache.CacheFolderPath("miniaturas"), NombreFoto);
        }
        WWW www = new WWW(URLCargar);
        while (!www.isDone)
        {
            yield return 0f;
        }

        if (www.error == null || www.error == "")
        {
            Texture2D t2d = new Texture2D(0, 0);
            www.LoadImageIntoTexture(t2d);
            if (t2d.Isnull())
                t2d = helperPTW.Texturanula.Clone();
            RecienteItem_Data.IconoPresentacion = t2d;
            if (!FicheroenCache)
            {
                if (!t2d.Isnull())
                    HelperCache.GuardarTextureenCache(t2d, NombreFoto, "miniaturas", 75, true);
            }
        }
        else
            RecienteItem_Data.IconoPresentacion = helperPTW.Texturanula.Clone();

        CargarSIX(RecienteItem_Data);
        ArgumentosSIX.Clear();
    }

   

    /// <summary>
    /// Deactivates the list and its backgrounds and also hides the loader.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        cargando_UI.Hide();
        PanelFondoLogin.SetActive(false);
        PanelFondoRecientes.SetActive(false);
        PanelColoresCargaEscena.SetActive(false);
    }

    public void CargarListaPresentaciones()
    {
        

    }

    /// <summary>
    /// Only turns auto-save back on; the panel is not hidden here.
    /// </summary>
    public void Close_Click()
    {
       
        helperPTW.CintaMain_MeshEditor.PanelTipoSelector.ActivarAutoGuardado();

    }

    /// <summary>
    /// Runs a template search: the template flag is on and deleted items are off.
    /// </summary>
    public void CrearSIXFromTemplate_Click()
    {
        BuscarPresentacion(true, false, false);
    }

    /// <summary>
    /// Four outcomes. A logged-in user who may create fires CrearNuevoEvent and hides the list.
    /// Guests get a prompt to log in. A logged-in user who may not create sees a notice, and the
    /// click is sent to a usage endpoint.
    /// </summary>
    public void CrearNuevo_Click()
    {
        if (Ologin.PuedeCrearExperiencias)
        {
            if (!Ologin.EsGuestUser)
            {
                if (CrearNuevoEvent != null)
                    CrearNuevoEvent();
                Hide();
            }
            else
            {
                // The method names are passed as strings; LogueraseOK_MSG runs when the user
                // answers yes.
                HelperCache.MsgBox_Iniciar(false, "", this.gameObject,
                "Crear nuevo",
                @"Para crear un nuevo proyecto tienes que estar logueado. ¿Quieres Loguearte?", MsgboxIcon.Question, MsgboxButtons.Yes_No, "LogueraseOK_MSG", "MSGBox_Cancel_Msg");
            }
           

        }
        else
        {


            if (!Ologin.EsGuestUser)
            {
                HelperCache.MsgBox_Iniciar(false, "", this.gameObject,
                "Make New SIX",
                @"This option will be operational in a few weeks!!!, be patient!!,Enjoy the different experiences that the SIX team has created for you and remember that soon you will be able to your own and share them with the SIX3D community ; -)", MsgboxIcon.Error, MsgboxButtons.OK, "", "MSGBox_Cancel_Msg");
                HTTPPTW HTTPPTW = new HTTPPTW(helperPTW.ServidorURL + "/formularios/EstadisticasUso/CrearExperienciaClick.aspx");
                HTTPPTW.AddField("idusuario", Ologin.IDUsuario);
                HTTPPTW.Send(true);
                
            }
            else
            {
                HelperCache.MsgBox_Iniciar(false, "", this.gameObject,
                "Make New SIX",
                @"To create a SIX experience you must be logged in. Do you want to log in?", MsgboxIcon.Question, MsgboxButtons.Yes_No, "LogueraseOK_MSG", "MSGBox_Cancel_Msg");
            }

        }


            
    }

    /// <summary>
    /// Closes the loader before handing control to the login flow.
    /// </summary>
    public void LogueraseOK_MSG()
    {
        cargando_UI.Hide();
        helperPTW.CintaMain_MeshEditor.LogueraseOK_MSG();
    }

    
   

    /// <summary>
    /// Syncs the recycle-bin state and its panel with the toggle, then searches with the deleted
    /// flag set to match.
    /// </summary>
    public void Eliminados_Click()
    {
        ViendoPapeleraReciclaje = Eliminados.isOn;
        PapeleraReciclajePanel.SetActive(ViendoPapeleraReciclaje);
        Buscar_Click();
    }
    /// <summary>
    /// Advances a hue cycle by one step. With divisor 0.1 and Modulo 1, 130 calls give an offset of
    /// about 1.3, so c has hue 0.3 and c1 has hue 0.7.
    /// </summary>
    public void UpdateRecientes()
    {

        indexOffsetColor += 0.1f * divisor;

        if (UpdateEnabled)
        { 
            ColorFrom.h = indexOffsetColor % Modulo;         
        }
        Color c = HSBColor.ToColor(ColorFrom);
        // The mirrored hue is written back into ColorFrom. With UpdateEnabled off, each call
        // therefore flips the hue between h and 1 - h.
        ColorFrom.h = 1 - ColorFrom.h;
        Color c1 = HSBColor.ToColor(ColorFrom);
        for (int i = 0; i < ImagenesCambiarColor.Count; i++)
        {
            ImagenesCambiarColor[i].color = c;
        }

        for (int i = 0; i < ImagenesCambiarColor_Inverse.Count; i++)
        {
            ImagenesCambiarColor_Inverse[i].color = c1;
        }

        // The alpha applies only to the panel material's tint, not to the image colors set above.
        c1.a = AlphaPanelBuscarMaterial_Alpha;
        PanelBurcarMaterial.material.SetColor(PanelBuscarMaterialID, c1);

        // Every pooled row, hidden or shown, receives the forward color.
        for (int i = 0; i < Recientes.Count; i++)
        {
            Recientes[i].UpdateColor(c);
        }

    }
}
