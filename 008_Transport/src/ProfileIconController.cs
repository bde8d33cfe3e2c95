/*
 * Shows a user's profile photo as an icon that zooms on hover and opens an options panel, with
 * buttons that forward the shown profile to UnityEvents. CargarFoto stores the profile data and
 * fetches the photo, first from the HelperNetWork cache and otherwise over HTTP. The HTTP
 * callbacks store the result, or the NOPhoto texture on error, back into that cache. Awake records
 * the original parent and anchored position. On pointer enter the icon may be moved under
 * PadreZoomOut and scaled up through a PTWZoomSync. On pointer exit it scales back, and ZoomFinish
 * restores the parent, position and scale.
 */
using PorralCore;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ProfileIconController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public delegate void ProfileIconDataDelegate(ProfileIconData data);
    public bool MostrarPanelOpciones=true;
    public string IDusuario = "-1";

    /// <summary>
    /// True when at least one handler is subscribed to VerSIXs.
    /// </summary>
    public bool VerSixsAsociado { get { return (VerSIXs != null); } }

    public bool AutoCargarFoto;
    public bool ShowPanelOpcionesSiempre;
    public GameObject ConectandoServidor;

    public float Tiempo = 0.25f;
    public float ValorZoom = 3;
    public EaseType EaseType;


    public PTWZoomSync Zoom;
    public HTTPPTW RecuperarFotografia;

    public Texture2D NOPhoto;

    public PanelOpcionesProfileController PanlOpciones;
    RectTransform MyRect;


    public bool ChangeParent = false;
    Transform Padre;
    public Transform PadreZoomOut;

    public event ProfileIconDataDelegate VerSIXs;
    public Vector3 AnchorPosition { get; private set; }
    bool Ejecutando_RecuperarProfilePhoto;
    ProfileIconData ProfileIconData;

    public void CargarFoto(ProfileIconData ProfileIconData)
    {
        if (ShowPanelOpcionesSiempre)
            ShowPanelOpciones();
        this.ProfileIconData = ProfileIconData;
        gameObject.SetActive(true);
        // The photo is fetched again when the target user differs from IDusuario, or when it is
        // the same user but no texture is shown yet.
        if (IDusuario != ProfileIconData.IDusuario ||( IDusuario == ProfileIconData.IDusuario&&FotoIcon.texture==null))
            RecuperarProfilePhoto(ProfileIconData.IDusuario);
    }

    public void Amigos_Click()
    {
        AmigosClick?.Invoke(ProfileIconData);
    }
    public void Following_Click()
    {
        FollowingClick?.Invoke(ProfileIconData);
    }
    public void Followers_Click()
    {
        FollowersClick?.Invoke(ProfileIconData);
    }
    public void UnirmeAEsteLobby()
    {
        UnirseAlLobby?.Invoke(ProfileIconData);
        HelperNetWork.UnirmealLobby(ProfileIconData);
    }




    //Cosas de la fotografía
    public void RecuperarProfilePhoto(string IDusuario)
    {
        // The options panel is re-initialised with the current profile data before the photo
        // lookup, so it matches the user being loaded.
        PanlOpciones.Init(ProfileIconData,this);
        if (RecuperarFotografia != null)
        {
            // Any earlier request is disposed first, so its callbacks no longer update this icon.
            RecuperarFotografia.Dispose();
            RecuperarFotografia = null;
        }

        ProfileIconCache _profileIconCache = HelperNetWork.ProfileIcon_GET(IDusuario);
        if (_profileIconCache == null)
        {
            Ejecutando_RecuperarProfilePhoto = true;
            ConectandoServidor.SetActive(true);
            string URL = HelperNetWork.ServidorURL + "/six/presentaciones/" + IDusuario + "/profile/profile_" + IDusuario.Encode64() + ".jpg";
            FotoIcon.gameObject.SetActive(false);
            RecuperarFotografia = new HTTPPTW(URL);
            // The tag carries the requested user ID so the callbacks cache the texture under that
            // ID, not under whatever ProfileIconData holds when they run.
            RecuperarFotografia.Tag = IDusuario;
            RecuperarFotografia.Send(false, FotoRecuperadaOK, FotoRecuperadaError);
        }
        else
        {
            FotoIcon.texture = _profileIconCache.Textura;
            FotoIcon.gameObject.SetActive(true);
            Ejecutando_RecuperarProfilePhoto = false;
            ConectandoServidor.SetActive(false);
        }
    }
    private void FotoRecuperadaError(string result, HTTPPTW HTTPPTW)
    {
        // Caching the placeholder under the user ID lets later lookups for that user get NOPhoto
        // from the cache instead of starting another request.
        HelperNetWork.ProfileIcon_SET(NOPhoto, HTTPPTW.Tag);
        FotoIcon.texture = NOPhoto;
        FotoIcon.gameObject.SetActive(true);
        DebugPTW.LogError("Error en FotoRecuperadaError: ");
        ConectandoServidor.SetActive(false);
        Ejecutando_RecuperarProfilePhoto = false;
    }
    private void FotoRecuperadaOK(string result, HTTPPTW HTTPPTW)

    {
        try
        {
            FotoIcon.texture = HTTPPTW.TextureFromServer;
            FotoIcon.texture.name = ProfileIconData.IDusuario; 
            HelperNetWork.ProfileIcon_SET((Texture2D)FotoIcon.texture, HTTPPTW.Tag);
            // When the photo belongs to the logged-in user, the login's texture is updated as
            // well.
            if (ProfileIconData.IDusuario == Ologin.IDUsuario)
            {
                Ologin.Textura = FotoIcon.texture as Texture2D;
            }
            ConectandoServidor.SetActive(false);
            FotoIcon.gameObject.SetActive(true);
        }
        catch (Exception ex)
        {
        }
        Ejecutando_RecuperarProfilePhoto = false;
    }

    //Cosas de la fotografía END

    private void Awake()
    {
        // The original anchored position and parent are captured here so ZoomFinish can restore
        // them after a zoom.
        MyRect = GetComponent<RectTransform>();
        AnchorPosition = MyRect.anchoredPosition3D;
        Padre = gameObject.transform.parent;
        // Assigning PadreZoomOut turns on reparenting; with reparenting on but no target, the top
        // canvas is used.
        if (PadreZoomOut != null)
            ChangeParent = true;
        if (PadreZoomOut == null&&ChangeParent)
            PadreZoomOut = HelperNetWork.CanvasTop.transform;
    }
    void Start()
    {
    }

    public RawImage FotoIcon;
    public void Hide()
    {
        // Restores parent, position and scale immediately instead of animating, so a hidden icon
        // does not stay under PadreZoomOut.
        ZoomFinish(null);
        gameObject.SetActive(false);
    }

    void ZoomFinish(PTWZoomSync PTWZoom)
    {
        gameObject.transform.SetParent(Padre);
        MyRect.anchoredPosition3D = AnchorPosition;
        MyRect.localScale = Vector3.one;
    }
    internal void VerSIXsAmigo(ProfileIconData profileIconData)
    {
        VerSIXs?.Invoke(profileIconData);
    }

    public UnityEngine.Events.UnityEvent<ProfileIconData> AmigosClick;
    public UnityEngine.Events.UnityEvent<ProfileIconData> FollowingClick;
    public UnityEngine.Events.UnityEvent<ProfileIconData> FollowersClick;
    public UnityEngine.Events.UnityEvent<ProfileIconData> UnirseAlLobby;

    void ZoomCambiado(float valor, PTWZoomSync PTWZoom)
    {
        // Called on each zoom step; with ValorZoom 3 the uniform scale goes from the current x
        // scale up to 3.
        MyRect.localScale = Vector3.one * valor;
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Zooming is skipped when the options panel is always shown or when ValorZoom is 1. Any
        // running zoom is disposed before a new one starts from the current scale, so quick enter
        // and exit events do not fight over the scale.
        if (!ShowPanelOpcionesSiempre)
            if (ValorZoom != 1)
            {
                if (Zoom != null)
                    Zoom.Dispose();
                if (ChangeParent || PadreZoomOut != null)
                {
                    gameObject.transform.SetParent(PadreZoomOut);
                }
                Zoom = new PTWZoomSync(MyRect.localScale.x, ValorZoom, Tiempo, EaseType, false, 1, ZoomCambiado);
            UpdateProfileData();
            }
        if(MostrarPanelOpciones)
            PanlOpciones.Show();
    }
    void UpdateProfileData()
    {
    }
    public void ShowPanelOpciones()
    {
        PanlOpciones.Show();
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        HidePanelOpciones();
    }
    public void HidePanelOpciones()
    {
        if (!ShowPanelOpcionesSiempre)
            if (ValorZoom != 1)
            {
                if (Zoom != null)
                    Zoom.Dispose();
                // Zooms back to scale 1 over 0.5 s, and ZoomFinish then returns the icon to its
                // original parent and position.
                Zoom = new PTWZoomSync(MyRect.localScale.x, 1, 0.5f, EaseType, false, 1, ZoomCambiado, ZoomFinish);
            }
        if (MostrarPanelOpciones)
            PanlOpciones.Hide();
    }
}
