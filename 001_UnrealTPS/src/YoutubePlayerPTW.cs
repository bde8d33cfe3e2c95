/*
 * Wraps a YoutubePlayer component as a scene object that holds a URL, pause, loop and visibility
 * state, relays the player's callbacks as events carrying the current URL, and while playing
 * enforces an optional cut segment whose end either loops back to the cut start or stops. Init is
 * the main entry: it applies the VideoCut and display flags, lazily binds the player and its
 * render texture through AwakeInt and InicializarControl, then either preloads or plays. Flat
 * video renders into a RenderTexture registered in SIX2D.BancoFotos; 360 video gets per-instance
 * cloned materials and a sphere texture built from the SphereRenderer360 template, and OnDestroy
 * frees these. AudioController and AudioData copy audio settings to and from an AudioSource, and
 * VideoCut and AudioData round-trip through PTW_XML nodes.
 */
using System;
using System.Text;
using UnityEngine;
using LightShaft.Scripts;
using UnityEngine.UI;
public class YoutubePlayerPTW : MonoBehaviour
{
    public bool is360;
    public MeshRenderer Esphere;
    public RawImage Miniatura;
    public MeshRenderer MiniaturaMR;
    public RenderTexture SphereRenderer360;
    public RenderTexture _NuevaSphereRenderTexture360;
    string _URL = "";
    public string URLProcesada;
    public TexturaEscena TexturaEscena;
    public YoutubePlayer YouTubePlayer;
    public YoutubeVideoController YoutubeVideoController;
    public delegate void SinArgumentos();
    public delegate void argumentostring(string url);
    public event argumentostring OnYoutubeUrlAreReadyEvent; 
    public event argumentostring OnVideoReadyToStartEvent;
    public event argumentostring OnVideoStartedEvent;
    public event argumentostring OnVideoPausedEvent;
    public event argumentostring OnVideoFinishedEvent;
    public event argumentostring PlayPauseClick;
    public RenderTexture Texture;
    public long IDAsset;
    public string URL
    {
        get
        {
            return _URL;
        }
        set
        {
            // Only a changed URL stops the player and swaps its videoUrl, so assigning the same
            // URL again leaves current playback untouched.
            if (_URL != value)
            {
                YouTubePlayer.Stop();
                YouTubePlayer.videoUrl = value;
                _URL = value;
            }
        }
    }
    public bool Loop
    {
        get
        {
            return YouTubePlayer.videoPlayer.isLooping;
        }
        set
        {
            YouTubePlayer.videoPlayer.isLooping = value;
        }
    }

    bool _visible = true;
    public bool Visible
    {
        get
        {
            return _visible;
        }
        set
        {
            _visible = value;
            VideoRenderArea.SetActive(value);

        }

    }
    bool _MiniaturadelVideo = true;
    public GameObject MiniaturaPadre;

    public bool MiniaturadelVideo
    {
        get
        {
            return _MiniaturadelVideo;
        }
        set
        {
            _MiniaturadelVideo = value;
            if (MiniaturaPadre)
                MiniaturaPadre.SetActive(value);


        }

    }
    public VideoCut VideoCut;
    public bool AutoPlay;
    public Camera CamaraEventos
    {
        get
        {
            return Controles.Canvas.worldCamera;
        }
        set
        {
            YouTubePlayer.mainCamera = value;
            if (Controles != null)
                Controles.Canvas.worldCamera = value;
        }
    }

    public bool Inicializado;
    public AudioSource Audio;

    public PanelControlesVideoPlayerPTW Controles;
    public bool isPlaying
    {
        get
        {
            return YouTubePlayer.videoPlayer.isPlaying;
        }
    }

    public GameObject VideoRenderArea;
    public bool Is2D;

    public RawImage ThumbnailRenderer2D;
    public bool AsStop;

    bool _Pause;
    public bool Pause
    {
        get
        {
            // While the video is playing this always reads false, whatever _Pause holds; the
            // stored flag only shows through when playback is not running.
            return !YouTubePlayer.videoPlayer.isPlaying ? _Pause : false;
        }
        set
        {
            // The player is touched only when the requested state differs from _Pause, so repeated
            // assignments of the same value are ignored.
            if (value != _Pause)
            {
                if (value)
                {
                    if (AsStop)
                    {
                        // With AsStop, pausing rewinds to the start and pauses there, and _Pause
                        // is still set true; FixedUpdate then shows the thumbnail again because
                        // AsStop is set.
                        YouTubePlayer.Seek(0);
                        YouTubePlayer.Pause();

                    }
                    else
                        YouTubePlayer.Pause();

                }
                else
                    YouTubePlayer.Play();
                _Pause = value;

            }


        }
    }
    public bool StartWithPlay = true;

    public bool EnabledControls
    {
        get
        {
            return YoutubeVideoController.showPlayerControl;
        }
        set
        {
            YoutubeVideoController.showPlayerControl = value;
            if (YoutubeVideoController.controllerMainUI != null)
                YoutubeVideoController.controllerMainUI.SetActive(value);

        }
    }

    public void PrepareVideo()
    {
        // Uses the current URL, so the player is preloaded again with whatever the URL property
        // holds without stopping it.
        PrepareVideo(URL);
    }


    /// <summary>
    /// Obtiene y prepara la url del video y lo deja listo para reporudicr
    /// </summary>
    /// <param name="url"></param>
    public void PrepareVideo(string url)
    {
        // Going through the URL property stops the player first when the URL changes, before
        // PreLoadVideo starts preparing the new one.
        URL = url;
        YouTubePlayer.PreLoadVideo(url);
    }

    internal Slider VolumeSlider
    {
        get
        {
            return YoutubeVideoController.volumeSlider;
        }
    }

    internal void PlaybackSpeedSlider() { }


    /// <summary>
    /// inicarl el video en un sitio dtermiando del mismo
    /// </summary>
    /// <param name="url"></param>
    public void Play(string url)
    {
        URL = url;
        // With a cut enabled, playback starts at the cut's inicio second instead of the beginning.
        if (VideoCut != null && VideoCut.CutVideo)
            YouTubePlayer.Play(url, VideoCut.inicio);
        else
            YouTubePlayer.Play(url);

    }
    /// <summary>
    /// Continua el video por el punto que estuviera, o desde starttime si no es -1
    /// </summary>
    /// <param name="starttime"></param>
    public void Play(int starttime)
    {
        // -1 means resume from the current position; any other value is passed on as the start
        // time.
        if (starttime != -1)
            YouTubePlayer.Play(starttime);
        else
        {
            YouTubePlayer.Play();
        }

    }
    public void OnYoutubeUrlAreReady(string url)
    {
        // The processed URL is kept and passed to listeners, unlike the other events, which pass
        // the URL property.
        URLProcesada = url;
        if(OnYoutubeUrlAreReadyEvent!=null)
            OnYoutubeUrlAreReadyEvent(url);
    }
    public void Speed(float v)
    {

    }
    public void Volume(float v)
    {

    }
    public void PlayPause()
    {
        // While playing, Pause reads false, so this sets it true and pauses; when paused with
        // _Pause true, it sets false and resumes.
        Pause = !Pause;
    }
    public void OnVideoReadyToStart()
    {
        if(OnVideoReadyToStartEvent!=null)
            OnVideoReadyToStartEvent(URL);

    }
    public void OnVideoStarted()
    {
        if(OnVideoStartedEvent!=null)
            OnVideoStartedEvent(URL);

    }
    public void OnVideoPaused()
    {
        if(OnVideoPausedEvent!=null)
            OnVideoPausedEvent(URL);

    }
    public void OnVideoFinished()
    {
        if(OnVideoFinishedEvent!=null)
            OnVideoFinishedEvent(URL);

    }
    public void Play()
    {
        // With a cut enabled this jumps to the cut start each time instead of resuming from the
        // current position.
        if (VideoCut != null && VideoCut.CutVideo)
            YouTubePlayer.Play(VideoCut.inicio);
        else
            YouTubePlayer.Play();

    }
    private void FixedUpdate()
    {
        // The cut end is only checked while the video is prepared and actually playing, so a
        // paused video never loops or stops here.
        if (YouTubePlayer.videoPlayer.isPrepared && YouTubePlayer.videoPlayer.isPlaying )
        {
            if (VideoCut != null && VideoCut.CutVideo)
            {
                // The cut end is the full video length when ToEnd is set, otherwise the final
                // second; for example inicio 10, final 30 and Loop on: at time 30 the finished
                // event fires and playback seeks back to 10.
                double final = VideoCut.ToEnd ? YouTubePlayer.videoPlayer.length : VideoCut.final;
                if (YouTubePlayer.videoPlayer.time >= final)
                {
                    // When looping, the finished event is raised and the clip returns to the cut
                    // start; without looping the video stops at the cut end.
                    if (Loop)
                    {
                        if (OnVideoFinishedEvent != null)
                            OnVideoFinishedEvent(URL);
                        YouTubePlayer.Seek(VideoCut.inicio);
                    }
                    else
                        Stop();


                }

            }
            // During playback the flat-video thumbnail, both the RawImage and the parent of the
            // mesh renderer, is hidden; 360 video leaves them alone.
            if (!is360)
            {
                Miniatura.gameObject.SetActive(false);
                MiniaturaMR.gameObject.transform.parent.gameObject.SetActive(false);

            }

        }
        else
        {
            if (!is360)
            {
                if (YouTubePlayer.showThumbnailBeforeVideoLoad)
                {
                    // The thumbnail is restored only before playback has advanced (time 0) or when
                    // AsStop is set; a mid-video pause without AsStop keeps it hidden.
                    if (YouTubePlayer.videoPlayer.time == 0 || AsStop)
                    {
                        MiniaturaMR.gameObject.transform.parent.gameObject.SetActive(true);

                        // The RawImage shows the texture currently on the thumbnail mesh material.
                        Miniatura.texture = MiniaturaMR.material.mainTexture;
                        Miniatura.gameObject.SetActive(true);

                    }
                }
                else
                {
                    MiniaturaMR.gameObject.transform.parent.gameObject.SetActive(false);
                    Miniatura.gameObject.SetActive(false);


                }
            }

        }


    }
    public void PostClonado(long IDAsset)
    {
        // Flat video is rebound with IDFoto -1, which skips the texture-bank lookup.
        if (!is360)
            InicializarControl(IDAsset, -1);
        else
        {
            InitMateriales();
            // Passing true only clears the sphere texture reference, so the next OnVideoStarted360
            // sees null and builds a new texture for this instance.
            AplicarMateriales360(true);
        }
    }

    public void Stop()
    {
        YouTubePlayer.Stop();

    }

    /// <summary>
    /// Inicializa el control con un IDAsset, y en caso de que tenga textura, la coge de un banco con IDFoto
    /// si IDFoto es -1, no se usa. Setea el player para usar dicha textura
    /// </summary>
    /// <param name="IDAsset"></param>
    /// <param name="IDFoto"></param>
    void InicializarControl(long IDAsset, long IDFoto)
    {
        // Inicializado is set before the 360 early return, so 360 players count as initialized
        // without any render-texture setup.
        this.IDAsset = IDAsset;
        Inicializado = true;
        if (is360)
            return;

        // With a real IDFoto the render texture is taken from the bank; its depth buffer is set to
        // 0.
        if (IDFoto != -1)
        {

            TexturaEscena = SIX2D.BancoFotos.DameTexturaPTW(IDFoto, null, IDAsset, "VideoTexture");
            
            if (TexturaEscena != null)
            {
                Texture = TexturaEscena.RenderTexture;
                Texture.depth = 0;
            }


        }
        // When no texture came from the bank, a new one is made with the same descriptor as the
        // player's current target texture and wrapped in a new TexturaEscena of type VideoTextura,
        // named "Video#" plus the asset id.
        if (Texture == null)
        {
            Texture = new RenderTexture(YouTubePlayer.videoPlayer.targetTexture);
            Texture.name = "Video#" + IDAsset;
            Texture.wrapMode = TextureWrapMode.Repeat;

            TexturaEscena = new TexturaEscena(gameObject, IDAsset, IDAsset);
            TexturaEscena.Name = Texture.name;
            YouTubePlayer.videoPlayer.targetTexture = Texture;
            TexturaEscena.RenderTexture =  Texture;
            TexturaEscena.Textura = Texture;
            TexturaEscena.Tipo = TipodeTextura.VideoTextura;
        }

        // The player always renders into the TexturaEscena's texture, whether it came from the
        // bank or was just created.
        YouTubePlayer.videoPlayer.targetTexture = TexturaEscena.RenderTexture;

        // Marking pause as called before any play request sets the player's internal pause state
        // for a video that has not started yet.
        YouTubePlayer.pauseCalled = true;
        // The texture is registered in the bank only when one exists.
        if (SIX2D.BancoFotos != null)
            SIX2D.BancoFotos.AddTexturaPTW(TexturaEscena);

        if (Is2D)
        {

            VideoRenderArea.GetComponent<RawImage>().texture = Texture;
            ThumbnailRenderer2D.texture = Texture;
            return;
        }

        // Reading Renderer.material creates an instance of the material for this renderer, so the
        // video texture is set as the emission map on that instance only.
        VideoRenderArea.GetComponent<Renderer>().material.SetTexture("_EmissionMap", Texture);
        ColliderControllerPTW CC = VideoRenderArea.GetComponent<ColliderControllerPTW>();
        // Slot 0 of the collider controller's saved materials is replaced by the renderer's
        // current material, which now carries the video texture, so restoring originals keeps the
        // video.
        if (CC != null && CC.MaterialesOriginales.Length != 0)
            CC.MaterialesOriginales[0] = VideoRenderArea.GetComponent<Renderer>().sharedMaterial;

    }
    public void OnVideoStarted360()
    {
        // A new sphere texture is built when none exists or when its size differs from the video's
        // pixel size; the old one is destroyed first.
        if (_NuevaSphereRenderTexture360 == null || _NuevaSphereRenderTexture360.width != (int)YouTubePlayer.videoPlayer.width || _NuevaSphereRenderTexture360.height != (int)YouTubePlayer.videoPlayer.height)
        {
            if (_NuevaSphereRenderTexture360 != null)
            {
                TextureExtensions.Destruir(_NuevaSphereRenderTexture360);

                _NuevaSphereRenderTexture360 = null;
            }
            AplicarMateriales360(false);


        }

    }

    public void AplicarMateriales360 (bool FromClone)
    {
        if (!FromClone)
        {
            // The new texture takes width, height, depth, format and mip count from the
            // SphereRenderer360 template, not from the video.
            _NuevaSphereRenderTexture360 = new RenderTexture(SphereRenderer360.width, SphereRenderer360.height, SphereRenderer360.depth, SphereRenderer360.format, SphereRenderer360.mipmapCount);
        }
        else
        {
            _NuevaSphereRenderTexture360 = null;
            return;
             
       }

        // Both the equirectangular and the EAC materials, when present, sample the same new
        // texture that the player renders into.
        if (YouTubePlayer.Material360 != null)
            YouTubePlayer.Material360.mainTexture = _NuevaSphereRenderTexture360;
        if (YouTubePlayer.EACMaterial != null)
            YouTubePlayer.EACMaterial.mainTexture = _NuevaSphereRenderTexture360;

        YouTubePlayer.videoPlayer.targetTexture = _NuevaSphereRenderTexture360;

    }
    void AwakeInt () {
        if (!Inicializado)
        {
            // Binds the first YoutubePlayer found in this object or its children.
            YouTubePlayer = GetComponentInChildren<YoutubePlayer>();

            // IDAsset is also passed as IDFoto, so the texture bank is searched unless IDAsset is
            // -1.
            InicializarControl(IDAsset, IDAsset);
        }
    }

    private void OnDestroy()
    {
        // These textures and materials belong to this instance: the sphere texture is built in
        // AplicarMateriales360 and the materials may be clones from InitMateriales.
        if (_NuevaSphereRenderTexture360 != null)
            Destroy(_NuevaSphereRenderTexture360);
        if (YouTubePlayer.Material360 != null)
            Destroy(YouTubePlayer.Material360);
        if (YouTubePlayer.EACMaterial != null)
            Destroy(YouTubePlayer.EACMaterial);
    }
    public void InitMateriales()
    {
        if (is360)
        {
            if (YouTubePlayer.Material360 != null)
            {
                // Cloning gives each 360 player its own material, so setting its mainTexture does
                // not change the shared asset or other players.
                YouTubePlayer.Material360 = new Material(YouTubePlayer.Material360);
                Esphere.material = YouTubePlayer.Material360;
            }
            if (YouTubePlayer.EACMaterial != null)
            {
                YouTubePlayer.EACMaterial = new Material(YouTubePlayer.EACMaterial);

            }

        }

    }


    public void Init(long IDAsset, VideoCut VideoCut, bool loop, bool AutoPlay, bool ObligarPlay, bool Visible, bool EnableControls, bool MostrarMiniatura)
    {
        gameObject.SetActive(true);
        // The player's 360 flag is taken from the cut before the URL check, so it is applied even
        // when Init returns early.
        if (VideoCut != null)
            YouTubePlayer.is360 = VideoCut.Force360;

        // A missing cut or a blank URL after trimming returns with the object active but without
        // initializing or loading anything.
        if(VideoCut == null || VideoCut.URL.Trim() == "")
            return;

        this.VideoCut = VideoCut;

        EnabledControls = EnableControls;
        this.IDAsset = IDAsset;
        if (!Inicializado)
            AwakeInt();

        // The thumbnail is never enabled for 360 video.
        MiniaturadelVideo = MostrarMiniatura && !is360;
        Loop = loop;
        this.Visible = Visible;
        this.AutoPlay = AutoPlay;
        URL = VideoCut.URL;
        // The video is only preloaded when neither autoplay nor forced play is requested, or
        // whenever HelperCache.CargandoFichero is true, which overrides both.
        if ((!AutoPlay && !ObligarPlay) || HelperCache.CargandoFichero)
        {
            
            PrepareVideo(URL);
            
        }
        else
        {
            Play( URL);

        }


        if (Visible)
            Show();
        else
            Hide();
    }

    public void Show()
    {
        VideoRenderArea.gameObject.SetActive(true);

    }
    public void Hide()
    {
        VideoRenderArea.gameObject.SetActive(false);

    }
    public void ONPointerEnter()
    {
        YouTubePlayer.UserInteract();

    }
    public void ONPointerExit()
    {
        YouTubePlayer.UserInteract();

    }
}
/// <summary>
/// Maps audio settings onto a bound AudioSource; Init must be called first, since every property
/// reads or writes Audio.
/// </summary>
public class AudioController
{
    public AudioSource Audio;
    public void Init (AudioSource Audio)
    {
        this.Audio = Audio;
    }
    public bool AudioEnabled
    {
        get
        {
            return Audio.enabled;
        }
        set
        {
            Audio.enabled = value;
        }
    }
    public float MinDistance
    {
        get
        {
            return Audio.minDistance;
        }
        set
        {
            Audio.minDistance = value;
        }
    }
    public float MaxDistance
    {
        get
        {
            return Audio.maxDistance;
        }
        set
        {
            Audio.maxDistance = value;
        }
    }
    public float Volumen
    {
        get
        {
            return Audio.volume;
        }
        set
        {
            Audio.volume = value;
        }
    }
    public bool Is3D
    {
        get
        {
            // Only a spatialBlend of exactly 1 counts as 3D; any partial blend such as 0.5 reads
            // as 2D.
            return Audio.spatialBlend == 1f;
        }
        set
        {
            if (value)
                Audio.spatialBlend = 1f;
            else
                Audio.spatialBlend = 0f;
        }
    }
    public void AplicarToControl (AudioData AudioData)
    {
        AudioEnabled = AudioData.AudioEnabled;
        Is3D = AudioData.Is3D;
        MinDistance = AudioData.MinDistance;
        MaxDistance = AudioData.MaxDistance;
        // AudioData stores volume from 0 to 100 while the AudioSource uses 0 to 1, so 50 becomes
        // 0.5 here and ToAudioData multiplies it back by 100.
        Volumen = AudioData.Volumen * 0.01f;

    }
    public void ToAudioData( ref AudioData AudioData)
    {
        AudioData.AudioEnabled = AudioEnabled;
        AudioData.Is3D = Is3D;
        AudioData.MinDistance = MinDistance;
        AudioData.MaxDistance = MaxDistance;
        AudioData.Volumen = Volumen * 100f;

    }
    
}
/// <summary>
/// Describes a video clip: its URL, an optional cut from inicio to final seconds (or to the end
/// with ToEnd), and whether to force 360 playback.
/// </summary>
public class VideoCut
{
    public string Name = "New Video";
    public string URL = "";
    public bool ToEnd = true;
    public bool Force360 = false;
    public bool CutVideo = false;
    public int inicio;
    public int final;
    public StringBuilder ToXML()
	{
		var ptw_xml = new PTW_XML();
        // The node names written here must match those read in FromXML; a new field needs a node
        // in both.
        ptw_xml.CrearNodo("URL", URL, true);
        ptw_xml.CrearNodo("N--T", Name, true);
        ptw_xml.CrearNodo("CV", CutVideo, true);
        ptw_xml.CrearNodo("I", inicio, true);
        ptw_xml.CrearNodo("F", final, true);
        ptw_xml.CrearNodo("TE", ToEnd, true);
        ptw_xml.CrearNodo("F360", Force360, true);
        return ptw_xml.CrearNodoFinal("VC", ptw_xml.XML);
    }
    public void FromXML (String xml) {
        PTW_XML ptw_xml = new PTW_XML(xml);
        // Each node is read with "0" as its default argument, and the text is converted to bool or
        // int with the string extensions.
        this.URL = ptw_xml.Nodo("URL", "", "0", true, false, false);
        this.Name = ptw_xml.Nodo("N--T", "", "0", true, false, false);
        this.CutVideo = ptw_xml.Nodo("CV", "", "0", true, false, false).toBool();
        this.inicio = ptw_xml.Nodo("I", "", "0", true, false, false).ToINT();
        this.final = ptw_xml.Nodo("F", "", "0", true, false, false).ToINT();
        this.ToEnd = ptw_xml.Nodo("TE", "", "0", true, false, false).toBool ();
        this.Force360 = ptw_xml.Nodo("F360", "", "0", true, false, false).toBool();

    }
    /// <summary>
    /// Copies every field into an existing instance, so the target keeps its identity while taking
    /// these values.
    /// </summary>
    public void CopyTo (ref VideoCut tmp)
    {
        tmp.URL = URL;
        tmp.Name = Name;
        tmp.CutVideo = CutVideo;
        tmp.inicio = inicio;
        tmp.final = final;
        tmp.ToEnd = ToEnd;
        tmp.Force360 = Force360;



    }
}
public class AudioData
{
    public bool AudioEnabled = true;
    public bool Is3D = true;
    public float MinDistance = 10;
    public float MaxDistance = 100;
    public float Volumen = 50;
    public void ToController(AudioSource AudioSource)
    {


        AudioSource.enabled = AudioEnabled;

        if (Is3D)
            AudioSource.spatialBlend = 1;
        else
            AudioSource.spatialBlend = 0;

        AudioSource.minDistance = MinDistance;
        AudioSource.maxDistance = MaxDistance;
        // Volumen is written as stored, with no scaling, unlike AudioController.AplicarToControl,
        // which multiplies it by 0.01.
        AudioSource.volume = Volumen;


    }
    public void FromController(AudioSource AudioSource)
    {
        AudioEnabled = AudioSource.enabled;
        // As in AudioController, only an exact spatialBlend of 1 is read back as 3D.
        Is3D = AudioSource.spatialBlend == 1;
        MinDistance= AudioSource.minDistance;
        MaxDistance= AudioSource.maxDistance;
        Volumen= AudioSource.volume;


    }

    public StringBuilder ToXML()
    {
        var ptw_xml = new PTW_XML();
        ptw_xml.CrearNodo("AE", AudioEnabled, true);
        ptw_xml.CrearNodo("Is3D", Is3D, true);
        ptw_xml.CrearNodo("MinD", MinDistance, true);
        ptw_xml.CrearNodo("MaxD", MaxDistance, true);
        ptw_xml.CrearNodo("V", Volumen, true);
       return ptw_xml.CrearNodoFinal("AuD", ptw_xml.XML);

    }
    public void FromXML(String xml)
    {
        PTW_XML ptw_xml = new PTW_XML(xml);
        AudioEnabled = ptw_xml.Nodo("AE", "", "0", true, false, false).toBool();
        Is3D = ptw_xml.Nodo("Is3D", "", "0", true, false, false).toBool();
        MinDistance = ptw_xml.Nodo("MinD", "", "0", true, false, false).ToFloat();
        MaxDistance = ptw_xml.Nodo("MaxD", "", "0", true, false, false).ToFloat();
        Volumen = ptw_xml.Nodo("V", "", "0", true, false, false).ToFloat();

    }
    public AudioData Interpolar (float porcentajeSegmento, AudioData To, EaseType easeType)
    {


        AudioData tmp = new AudioData();
        // The booleans cannot be blended, so they keep this instance's values until the segment
        // fraction is exactly 1, then switch to the target's.
        if (porcentajeSegmento == 1)
        {
            tmp.AudioEnabled = To.AudioEnabled;
            tmp.Is3D = To.Is3D;

        }
        else
        {
            tmp.AudioEnabled = AudioEnabled;
            tmp.Is3D = Is3D;

        }
        // The distances and volume are blended between this instance and To with the given ease
        // type, giving a new AudioData and leaving both inputs unchanged.
        tmp.MinDistance = floatExtensions.Lerp(MinDistance, To.MinDistance, porcentajeSegmento, easeType);
        tmp.MaxDistance = floatExtensions.Lerp(MaxDistance, To.MaxDistance, porcentajeSegmento, easeType);
        tmp.Volumen = floatExtensions.Lerp(Volumen, To.Volumen, porcentajeSegmento, easeType);
        return tmp;
    }

}
