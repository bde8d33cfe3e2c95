/*
 * Drives one entry in a list of recent items. FromXML parses a node into a fresh
 * RecienteItem_Data, and ToForm copies that data into the texts, toggles and buttons, enabling
 * owner-only controls when the item's user id equals the logged-in user's. Button handlers send
 * web requests (vote, make public, delete or recover) whose replies are '#'-separated strings
 * starting with "OK" on success; success updates the data and re-runs ToForm, or asks the
 * RecientesController to search again. The history, promotion and metaverse panels are created
 * lazily under Recientes, so Init must set Recientes before any of them is opened. A coroutine
 * loads the thumbnail from the local cache or the server, then calls back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using PorralCore;
using TMPro;
using System.Globalization;
using System.IO;
using LightShaft.Scripts;

public class RecienteItemController : MonoBehaviour
{
    /// <summary>
    /// Prefab that the PanelPublicarMetaversoController property clones on first use.
    /// </summary>
    public PanelPublicarMetaversoController PanelPublicarMetaversoControllerPrefab;
    PanelPublicarMetaversoController _PanelPublicarMetaversoController;
    /// <summary>
    /// Created on first read by cloning the prefab under the Recientes transform and caching the
    /// component found in it. Later reads reuse the cached panel, unless Unity has destroyed it,
    /// because a destroyed object compares equal to null.
    /// </summary>
    public PanelPublicarMetaversoController PanelPublicarMetaversoController
    {
        get
        {
            if (_PanelPublicarMetaversoController == null)
            {
                _PanelPublicarMetaversoController = Instantiate(PanelPublicarMetaversoControllerPrefab.gameObject, Recientes.gameObject.transform).GetComponentInChildren<PanelPublicarMetaversoController>();
            }
            return (_PanelPublicarMetaversoController);
        }
    }
    public PanelCrearPromocionController PanelCrearPromocionControllerPrefab;
    PanelCrearPromocionController _PanelCrearPromocionController;
    public PanelCrearPromocionController PanelCrearPromocionController
    {
        get
        {
            if (_PanelCrearPromocionController == null)
            {
                _PanelCrearPromocionController = Instantiate(PanelCrearPromocionControllerPrefab.gameObject, Recientes.gameObject.transform).GetComponentInChildren<PanelCrearPromocionController>();
            }
            return (_PanelCrearPromocionController);
        }
    }
    public string XML;
    public GameObject BotonPromocionar;
    public GameObject BotonCrearMetaverso;
    public Toggle Publico;
    public TMPro.TextMeshProUGUI TextoPublico;
    public ToolTipBlack TooltipIconoPresentacion;
    public ProfileIconController ProfileIcon;
    public TMPro.TextMeshProUGUI VersionText;
    public Text Fecha;
    public Text Views;
    public Text Likes;
    public Text Dislikes;
    public PromocionBase Promocion;
    public RecienteItem_Data RecienteItem_Data
    {
        get
        {
            return _RecienteItem_Data;
        }
        set { _RecienteItem_Data = value; }
    }
    /// <summary>
    /// Starts as NoDefinida, so the first assignment of Normal or Video always reaches the switch
    /// below.
    /// </summary>
    TipoPromocion _TipoPromocion = TipoPromocion.NoDefinida;
    public TipoPromocion TipoPromocion
    {
        get
        {
            return _TipoPromocion;
        }
        // Acts only when the value changes. Normal hides any existing video player and tints the
        // icon white. Video creates the player once, as a child of the icon with zero anchored
        // position and size offset, then shows it and tints the icon black. NoDefinida changes
        // nothing.
        set
        {
            if (value != _TipoPromocion)
            {
                _TipoPromocion = value;
                switch (_TipoPromocion)
                {
                    case TipoPromocion.Normal:

                        if (VideoPlayer != null)
                        {
                            VideoPlayer.SetActive(false);
                        }
                        IconoPresentacion.color = Color.white;
                        break;
                    case TipoPromocion.Video:
                        {
                            if (YoutubePlayer == null)
                            {
                                VideoPlayer = GameObject.Instantiate(HelperCache.VideoPlayer2DPrefab, IconoPresentacion.transform);
                                YoutubePlayer = VideoPlayer.GetComponentInChildren<YoutubePlayer>();
                                VideoPlayer.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                                VideoPlayer.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                            }
                            VideoPlayer.SetActive(true);
                            IconoPresentacion.color = Color.black;
                        }
                        break;
                }
            }
        }
    }
    private void OnVideoLoaded()
    {
    }

    public GameObject VideoPlayer;
    public YoutubePlayer YoutubePlayer;
    /// <summary>
    /// The setter writes the texture both to the RawImage and to the data, so code that reads
    /// either one sees the same thumbnail.
    /// </summary>
    public Texture IconoPresentaciontexture
    {
        get
        {
            return (IconoPresentacion.texture);
        }
        set
        {
            IconoPresentacion.texture = value;
            this.RecienteItem_Data.IconoPresentacion = value;
        }
    }
    
    public TipoOrdenBusquedaSix TipoOrdenBusquedaSix { get; private set; }
    public RecientesController Recientes;
    public Button BotonLike;
    public Button BotonDisLike;
    public Image CaptionTitulo;
    public ToolTipBlack ToolTipBlack;

    public RawImage IconoPresentacion;
    public Text NombreSixCaption;
    public Text NombreUsuario;
    public Text DescripcionCaption;
    public GameObject RestoreBackUP;
    public GameObject LoadBackUP;


    public Button Eliminar;
    public Button Recuperar;
    public Button FileHistoryBoton;
    public Button AutoSave;
    PanelHistoriaController _PanelHistoriaController;
    public PanelHistoriaController PanelHistoriaController
    {
        get
        {

            if (_PanelHistoriaController == null)
            {
                _PanelHistoriaController = Instantiate(PanelHistoriaControllerPrefab.gameObject, Recientes.gameObject.transform).GetComponentInChildren<PanelHistoriaController>();
            }
            return (_PanelHistoriaController);
        }
    }
    public PanelHistoriaController PanelHistoriaControllerPrefab;

    /// <summary>
    /// Backing field for RecienteItem_Data; FromXML replaces it with a new instance for each parsed
    /// node.
    /// </summary>
    [SerializeField]
    RecienteItem_Data _RecienteItem_Data;
    /// <summary>
    /// Wires the tooltip hover and profile-icon events. OnDestroy removes the two tooltip handlers.
    /// </summary>
    void Awake()
    {
        ToolTipBlack.PointerEnter += ToolTipBlack_PointerEnter;
        ToolTipBlack.PointerExit += ToolTipBlack_PointerExit;
        ProfileIcon.VerSIXs += ProfileIcon_VerSIXs;
    }
    public void FinMinuaturaCargada()
    {
    }

    public IEnumerator CargarMiniaturaDesdePromocion(System.Action FinCargaMiniatura)
    {
        string url = "";
        {
            string NombreFoto = this.RecienteItem_Data.IDSix1+".jpg";
            bool FicheroenCache = HelperCache.FicheroEnCache(NombreFoto, "miniaturas", this.RecienteItem_Data.MiniaturaKB);
            if (!FicheroenCache)
            {
                url = helperPTW.ServidorURL + "/SIX/presentaciones/" + this.RecienteItem_Data.IDusuario + "/Sixs/" + this.RecienteItem_Data.IDSix1 + "/" + NombreFoto;
            }
            else
            {
                url = "file://" + HelperCache.CrearPathFichero(HelperCache.CacheFolderPath("miniaturas"), NombreFoto);
            }
            WWW www = new WWW(url);
            while (!www.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            if (string.IsNullOrEmpty(www.error))
            {
                Texture2D tex = new Texture2D(0, 0);
                www.LoadImageIntoTexture(tex);
                // An image that fails to decode leaves an unusable texture, so a clone of
                // Texturanula is shown instead.
                if (tex.Isnull())
                {
                    tex = helperPTW.Texturanula.Clone();
                }
            
                // Frees the texture currently shown before it is replaced, so repeated loads do
                // not keep old textures alive.
                IconoPresentacionDisposeTexture();
                IconoPresentaciontexture = tex;
                // Only downloaded images are written to the cache; one that came from the cache is
                // not saved again.
                if (!FicheroenCache)
                {
                    if (!tex.Isnull())
                        HelperCache.GuardarTextureenCache(tex, NombreFoto, "miniaturas", 75, true);
                }
                this.RecienteItem_Data.IconoPresentacion = tex;
               
            }
            else
            {
                // A failed request leaves the item showing a clone of Texturanula rather than a
                // stale image.
                IconoPresentaciontexture = helperPTW.Texturanula.Clone();
            }
        }
        FinCargaMiniatura.Invoke();
    }
    void ProfileIcon_VerSIXs(ProfileIconData data)
    {
        Recientes.VerSixAmigo(data.NombreUsuario);
    }

    void ToolTipBlack_PointerExit()
    {
    }

    /// <summary>
    /// Flags the data as a backup load, then goes through the same path as CargarSIX_Click.
    /// </summary>
    public void LoadBackUP_Click()
    {
        this.RecienteItem_Data.CargandoBackUP = true;
        CargarSIX_Click();
    }
    /// <summary>
    /// Copies the item's thumbnail into the first RawImage of the tooltip, inactive ones included,
    /// and shows the caption. Any exception is swallowed so that a tooltip missing those parts does
    /// not break hovering.
    /// </summary>
    void ToolTipBlack_PointerEnter()
    {
        try
        {
            this.ToolTipBlack.ToolTip.GetComponentInChildren<RawImage>(true).texture = IconoPresentacion.texture;
            this.ToolTipBlack.Show(NombreSixCaption.text);
        }
        catch (System.Exception)
        {
        }
    }
    /// <summary>
    /// The link is kept on helperPTW as well as being put on the clipboard.
    /// </summary>
    public void CopyShareLinkLite_click()
    {
        helperPTW.ShareLinkLiteCopied = ArgumentosSIX.ShareLinkLite(_RecienteItem_Data.IDusuario, _RecienteItem_Data.IDSix1);
        helperPTW.ShareLinkLiteCopied.CopyToClipboard();
    }

    private void OnDestroy()
    {
        ToolTipBlack.PointerEnter -= ToolTipBlack_PointerEnter;
        ToolTipBlack.PointerExit -= ToolTipBlack_PointerExit;
    }
    /// <summary>
    /// Each click subscribes Cargar and Exit on the shared panel. PanelHistoriaController_Exit
    /// removes one pair of those handlers.
    /// </summary>
    public void FileHistory_Click()
    {
        PanelHistoriaController.Cargar += PanelHistoriaController_Cargar;
        PanelHistoriaController.Exit += PanelHistoriaController_Exit;
        PanelHistoriaController.Init(RecienteItem_Data.IDusuario, RecienteItem_Data.IDSix1,TipoFileHistory.FileHistory);
    }
    public void AutoSave_Click()
    {
        PanelHistoriaController.Cargar += PanelHistoriaController_Cargar;
        PanelHistoriaController.Exit += PanelHistoriaController_Exit;
        PanelHistoriaController.Init(RecienteItem_Data.IDusuario, RecienteItem_Data.IDSix1, TipoFileHistory.AutoSave);
    }
    void PanelHistoriaController_Exit()
    {
        PanelHistoriaController.Cargar -= PanelHistoriaController_Cargar;
        PanelHistoriaController.Exit -= PanelHistoriaController_Exit;
    }

    void PanelHistoriaController_Cargar(FilesItemHistory FilesItemHistory, Texture Foto)
    {
        PanelHistoriaControllerCargar(FilesItemHistory, Foto);
    }

    /// <summary>
    /// Hides the panel first, then hands the chosen history entry, this item's data and the photo
    /// to Recientes for loading.
    /// </summary>
    public void PanelHistoriaControllerCargar(FilesItemHistory FilesItemHistory, Texture Foto)
    {

        PanelHistoriaController.Hide();
        Recientes.CargarSixFromHistorial(FilesItemHistory, RecienteItem_Data, Foto);
    }
    public void CargarSIX_Click()
    {
        Recientes.CargarSIX(RecienteItem_Data);
    }
    /// <summary>
    /// The button stays hidden while the vote is in flight, which blocks repeat clicks; LikeWeb
    /// shows it again once any reply arrives.
    /// </summary>
    public void BotonLike_Click()
    {
        BotonLike.gameObject.SetActive(false);
        StartCoroutine(LikeWeb());
    }
    /// <summary>
    /// Sends the base64-encoded user id, save file name and vote. A reply of "OK#1" with Likes at
    /// 10 gives 11, and ToForm then refreshes every field. Any other first field leaves the counts
    /// as they were.
    /// </summary>
    IEnumerator LikeWeb()
    {
        string url = helperPTW.ServidorURL + "/Formularios/Account/social/votacion.aspx?idusuario=" + helperPTW.Encode64(Ologin.IDUsuario) + "&idsix=" + helperPTW.Encode64(RecienteItem_Data.NombreFicheroSIXGuardar) + "&voto=" + helperPTW.Encode64("Like");
        DebugPTW.Log(url);
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        BotonLike.gameObject.SetActive(true);
        string[] parametros = www.text.Split("#".ToCharArray());
        if (parametros[0] == "OK")
        {
            RecienteItem_Data.Likes += Convert.ToInt32(parametros[1]);
            ToForm();
        }
    }

    /// <summary>
    /// The public state is sent twice, once as base64 query values and once as plain form fields.
    /// The toggle is locked until PublicoOK or PublicoKO runs.
    /// </summary>
    public void Publico_click()
    {
        string url = helperPTW.ServidorURL + "/Formularios/Account/social/hacerpublico.aspx?idusuario=" + helperPTW.Encode64(Ologin.IDUsuario) + "&idsix1=" + helperPTW.Encode64(RecienteItem_Data.IDSix1) + "&publico=" + helperPTW.Encode64(Publico.isOn ? "1" : "0");
        DebugPTW.Log(url);
        Publico.interactable = false;
        HTTPPTW client = new HTTPPTW(url);
        client.AddField("idusuario", Ologin.IDUsuario);
        client.AddField("idsix1", RecienteItem_Data.IDSix1);
        client.AddField("publico", Publico.isOn ? "1" : "0");
        client.Send(true, PublicoOK, PublicoKO, null);
    }
    /// <summary>
    /// On "OK" the toggle takes the server's decoded value, not the local click. Any other reply
    /// restores the stored value and shows the decoded message from the second field.
    /// </summary>
    void PublicoOK(string result, HTTPPTW HTTPPTW)
    {
        Publico.interactable = true;
        var PublicoCampo = result.Split('#');
        if (PublicoCampo[0] == "OK")
        {
            Publico.isOn = StringExtensions.ToBool(PublicoCampo[1].Decode64toString());
            this.RecienteItem_Data.publico = Publico.isOn;
            UpdateTextoPublico();
        }
        else
        {
            Publico.isOn = this.RecienteItem_Data.publico;
            HelperCache.MsgBox_Iniciar(null, "Error", "Error: " + PublicoCampo[1].Decode64toString(), MsgboxIcon.Error, MsgboxButtons.OK);
        }
    }
    /// <summary>
    /// A failed request restores the toggle to the last value the server confirmed.
    /// </summary>
    void PublicoKO(string result, HTTPPTW HTTPPTW)
    {
        Publico.interactable = true;
        Publico.isOn = this.RecienteItem_Data.publico;
    }

    internal void IconoPresentacionDisposeTexture()
    {
        RawImageExtensions.DisposeTexture(this.IconoPresentacion);
    }
    public void BotonDisLike_Click()
    {
        BotonDisLike.gameObject.SetActive(false);
        StartCoroutine(DisLikeWeb());
    }

    /// <summary>
    /// Recientes must be set here before the lazy panels or the load and search calls are used.
    /// </summary>
    internal void Init(RecientesController recientesController, GameObject PanelInfoExtend)
    {
        this.gameObject.SetActive(true);
        this.Recientes = recientesController;
        TooltipIconoPresentacion.ToolTip = PanelInfoExtend;
    }
    /// <summary>
    /// Works like LikeWeb but sends "DisLike" and adds the returned number to DisLikes.
    /// </summary>
    IEnumerator DisLikeWeb()
    {
        string url = helperPTW.ServidorURL + "/Formularios/Account/social/votacion.aspx?idusuario=" + helperPTW.Encode64(Ologin.IDUsuario) + "&idsix=" + helperPTW.Encode64(RecienteItem_Data.NombreFicheroSIXGuardar) + "&voto=" + helperPTW.Encode64("DisLike");
        DebugPTW.Log(url);
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        BotonDisLike.gameObject.SetActive(true);
        string[] parametros = www.text.Split("#".ToCharArray());
        if (parametros[0] == "OK")
        {
            RecienteItem_Data.DisLikes += Convert.ToInt32(parametros[1]);
            ToForm();
        }
    }

    public void Recuperar_Click()
    {
        // The last argument names RecuperarOK, the public method that starts the recovery, so the
        // two names must stay in step.
        HelperCache.MsgBox_Iniciar(gameObject, "Recovery SIX", "Really do you want RECOVERY this SIX", MsgboxIcon.Question, MsgboxButtons.Yes_No, "RecuperarOK");
    }
    public void RecuperarOK()
    {
        StartCoroutine(EliminarAsync(true));
    }
    public void Eliminar_click()
    {
        // The last argument names EliminarOK, which must keep matching that public method.
        HelperCache.MsgBox_Iniciar(gameObject, "Delete SIX", "Really do you want DELETE this SIX", MsgboxIcon.Question, MsgboxButtons.Yes_No, "EliminarOK");
    }
    public void EliminarOK()
    {
        StartCoroutine(EliminarAsync(false));
    }
    /// <summary>
    /// The same request both deletes (recovery false) and recovers (recovery true), differing only
    /// in the rec value. The rgbk value is derived from the finished parameter string, so it must
    /// be computed after that string is complete. The wait box has no buttons and is not closed
    /// here.
    /// </summary>
    IEnumerator EliminarAsync(bool recovery)
    {
        string url;
        string parametros = "idusuario=" + helperPTW.Encode64(Ologin.IDUsuario) + "&idsix=" + helperPTW.Encode64(RecienteItem_Data.NombreFicheroSIXGuardar)+ "&rec="+ recovery.ToStringPTW("1");
        url = helperPTW.ServidorURL + "/Formularios/Account/Eliminar.aspx?" + parametros;
        DebugPTW.Log(url);
        string rgbk = helperPTW.has.Encode64(parametros);
        url = url + "&rgbk=" + rgbk;
        HelperCache.MsgBox_Iniciar(null, "Deleting Six", "Wait a moment please...", MsgboxIcon.Info, MsgboxButtons.NoButton);
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string[] parametros1 = www.text.Split("#".ToCharArray());
        // On "OK" the item hides and the list searches again. The second field then picks the
        // message: "APapelera" means moved to the recycling bin, "Recovery" means recovered, and
        // anything else means deleted.
        if (parametros1[0] == "OK")
        {
            this.Hide();
            this.Recientes.Buscar_Click();
            if (parametros1[1] == "APapelera")
            {
                HelperCache.MsgBox_Iniciar(null, "Deleted SIX", "SIX has been move to the recycling bin... ");
            }
            else if (parametros1[1] =="Recovery")
            {
                HelperCache.MsgBox_Iniciar(null, "Recovery SIX", "SIX has been successfully Recovery... ");
            }
            else
            {
                HelperCache.MsgBox_Iniciar(null, "Deleted SIX", "SIX has been successfully deleted... ");
            }
        }
        else
        {
            // Prefers the server's message, then the request error, then the raw reply text.
            HelperCache.MsgBox_Iniciar(null, "Error Deleted", parametros1.Length > 1 ? parametros1[1] : www.error ?? www.text, MsgboxIcon.Error, MsgboxButtons.OK);
        }

    }



    /// <summary>
    /// Both the promote and metaverse buttons are set only when BotonPromocionar is assigned, and
    /// each appears only with the matching login permission. Ownership is a string comparison of
    /// the item's user id against the logged-in id. It gates the public toggle, delete, file
    /// history and AutoSave, and AutoSave also needs an existing AutoSave history. ToForm also
    /// calls Show, so a refresh makes the item visible.
    /// </summary>
    private void ToForm()
    {
        if (BotonPromocionar != null)
        {

            BotonPromocionar.SetActive(false);
            if (Ologin.PuedePromocionarExperiencias)
            {
                BotonPromocionar.SetActive(true);
            }
            BotonCrearMetaverso.SetActive(false);
            if (Ologin.PuedePublicarMetaversos)
            {
                BotonCrearMetaverso.SetActive(true);
            }
        }

        bool ES_SIX_Mio = this.RecienteItem_Data.IDusuario == Ologin.IDUsuario;
        this.Show();
        Publico.isOn = this.RecienteItem_Data.publico;
        Publico.gameObject.SetActive(ES_SIX_Mio);
        UpdateTextoPublico();
        NombreSixCaption.text = this.RecienteItem_Data.NombreSixCaption;
        NombreUsuario.text = this.RecienteItem_Data.NombreUsuario_Login;
        // The date is formatted with the device's current culture.
        Fecha.text = this.RecienteItem_Data.FechaCreacionDateTime.ToString(CultureInfo.CurrentCulture);
        Views.text = this.RecienteItem_Data.Views.ToString();
        Likes.text = this.RecienteItem_Data.Likes.ToString();
        Dislikes.text = this.RecienteItem_Data.DisLikes.ToString();
        DescripcionCaption.text = this.RecienteItem_Data.DescripcionCaption;
        Eliminar.interactable = (this.RecienteItem_Data.IDusuario == Ologin.IDUsuario);
        FileHistoryBoton.interactable = ES_SIX_Mio;
        AutoSave.gameObject.SetActive(this.RecienteItem_Data.IDusuario == Ologin.IDUsuario && FileHistory.Existe("AutoSave", Ologin.IDUsuario, RecienteItem_Data.IDSix1));

        // Recovery is offered only for items marked as deleted.
        Recuperar.gameObject.SetActive(this.RecienteItem_Data.eliminado);
        VersionText.text = "File Version: " + this.RecienteItem_Data.version;
    }
    void UpdateTextoPublico()
    {
        // The label follows the toggle's current state through the translation helper.
        TextoPublico.text = Publico.isOn ? helperPTW.Traducir("Público") : helperPTW.Traducir("Privado");
    }
    public void CargarFotoProfile()
    {
        ProfileIcon.CargarFoto(RecienteItem_Data.ProfileIconData);
    }

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }
    internal void Show()
    {
        this.gameObject.SetActive(true);
    }
    public void Promocionar_Click()
    {
        PanelCrearPromocionController.Init(RecienteItem_Data);

    }

    public void PublicarMetaverso_Click()
    {
        PanelPublicarMetaversoController.Init(RecienteItem_Data);

    }

    /// <summary>
    /// Keeps the wrapped node text in XML and replaces the data object before ToForm reads it.
    /// LoadBackUP is shown only when a backup exists for this item.
    /// </summary>
    internal void FromXML(string nodo)
    {
        XML = "<Six>" + nodo + "</SIX>";
        this.RecienteItem_Data = new RecienteItem_Data();
        this.RecienteItem_Data.FromXML(nodo);
        LoadBackUP.SetActive(HelperCache.ExisteBackUp(RecienteItem_Data));
        ToForm();
    }

    internal void UpdateColor(Color c)
    {
    }
}
