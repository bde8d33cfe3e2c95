/*
 * Loads a Ready Player Me avatar from a URL and attaches it under this controller as its visible
 * body. CargarAvatarReadyPlayerMe stores the player data, creates an AvatarLoader, subscribes its
 * completion and failure handlers, and then CargarAvatar starts the load. On success the loaded
 * model is parented here with the controller's pose moved onto it, blink and voice components are
 * added, base Init receives the model, and the loaded event is raised. On failure the loader's
 * message is raised as a load error.
 */
using PorralCore;
using ReadyPlayerMe;
using UnityEngine;

public class AvatarReadyPlayerMeController : AvatarBaseController
{
    AvatarLoader avatarLoader;
    public AvatarMetadata avatarMetadata;

    public override void OnDisable()
    {
        base.OnDisable();
        Debug.Log("Disbled");

    }
    public AvatarReadyPlayerMeController(string Nombre) : base(Nombre)
    {
        NombreJugador = Nombre;
        Tipo=TiposDeAvatares.ReadyPlayerMe;
    }

    public override void EnterPlayMode()
    {
        base.EnterPlayMode();
        // Moves the controller's world pose onto the avatar object's local pose and then zeroes
        // the controller, so the body keeps its place while the parent sits at the origin.
        AvatarObject.transform.localPosition = transform.position;
        AvatarObject.transform.localEulerAngles = transform.eulerAngles;
        transform.position = Vector3.zero;
        transform.eulerAngles = Vector3.zero;
    }
    /// <summary>
    /// Cargar el humano RPM
    /// </summary>
    /// <param name="ObjetosObligatoriosSIX"></param>
    /// <param name="IDusuario"></param>
    /// <param name="avatarUrl"></param>
    public void CargarAvatarReadyPlayerMe(ObjetosObligatoriosAvatarsSIX ObjetosObligatoriosSIX,long IDusuario, string avatarUrl,Vector3 LocalPosition, Vector3 LocalRotation, string NombreJugador,NetCargarNuevoAvatarMensaje NCNA,GameObject WeaponsPrefabs)
    {
        //Carga de datos agenos a la carga propiamente dicha
        Preinit(IDusuario, LocalPosition, LocalRotation, NombreJugador, NCNA, WeaponsPrefabs);
        //Sobreescritura de posiciones y rotaciones de las armas
        LocalPositionArmasparaEsteTipodeAvatars = new Vector3(0.02f, -0.02f, 0.02f);
        LocalRotationArmasparaEsteTipodeAvatars = new Vector3(-180, 80, -85);
        this.ObjetosObligatoriosSIX = ObjetosObligatoriosSIX;
        this.IDusuario = IDusuario;
        this.AvatarURL = avatarUrl;
        this.NombreJugador = NombreJugador;
        // A new loader is created on each call, so CargarAvatar uses the one from the latest call
        // and needs this method to have run first.
        avatarLoader = new AvatarLoader();
        avatarLoader.OnCompleted += AvatarLoader_OnCompleted;
        avatarLoader.OnFailed += AvatarLoader_OnFailed;
        CargarAvatar();

    }

    /// <summary>
    /// Cargar el avatar
    /// </summary>
    public void CargarAvatar()
    {
        // AvatarURL must be non-null, and Trim drops surrounding whitespace before the request.
        avatarLoader.LoadAvatar(AvatarURL.Trim());
    }
    /// <summary>
    /// El avatar no ha cargado
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void AvatarLoader_OnFailed(object sender, FailureEventArgs e)
    {
        Debug.Log(sender);
        RaiseEvent_AvatarErrorCarga(e.Message);
    }
    /// <summary>
    /// El avatar ha cargado con exito
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void AvatarLoader_OnCompleted(object sender, CompletionEventArgs e)
    {
        // Same pose transfer as EnterPlayMode. For example, a controller at (5, 0, 3) is reset to
        // the origin and the avatar gets local position (5, 0, 3), so it still ends at world (5,
        // 0, 3).
        Vector3 posicion = this.gameObject.transform.position;
        Vector3 rotacion = this.gameObject.transform.eulerAngles;
        this.gameObject.transform.position = Vector3.zero;
        this.gameObject.transform.eulerAngles = Vector3.zero;
        this.gameObject.transform.localScale = Vector3.one;
        e.Avatar.transform.SetParent(this.gameObject.transform);
        e.Avatar.transform.localPosition = posicion;
        e.Avatar.transform.eulerAngles = rotacion;
        e.Avatar.transform.localScale = Vector3.one;
        //Crear control de parpadeo
        EyeAnimationHandlerRPM EyeHand = e.Avatar.AddComponent<EyeAnimationHandlerRPM>();//Carga control parpadeo

        // This can only run after the model exists, because the model is passed in as the avatar
        // object.
        base.Init(ObjetosObligatoriosSIX, IDusuario, AvatarURL, e.Avatar, new Vector2(0.73f, 1.400f), new Vector2(0.95f, 1.88f), NombreJugador, null);
        CanvasAvatar.transform.localEulerAngles = new Vector3(0, -180, 0);

        VoiceHandlerRPM RPMMM= e.Avatar.AddComponent<VoiceHandlerRPM>();
        // Requires an AudioSource on the loaded model, since its clip is read on the next line
        // before the loaded event is raised.
        RPMMM.AudioSource = e.Avatar.GetComponent<AudioSource>();
        RPMMM.AudioClip = RPMMM.AudioSource.clip;
        RPMMM.AudioProvider = AudioProviderType.AudioClip;




        this.RaiseEvent_AvatarCargado();
        
    }
}
