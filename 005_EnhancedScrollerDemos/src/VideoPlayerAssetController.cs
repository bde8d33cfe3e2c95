/*
 * Drives an asset that plays video through a child YoutubePlayerPTW and AudioControllerPTW, with
 * the active VideoPlayerPropiedad holding its settings. Init runs once from Awake, finds both
 * children and subscribes to the player's start, pause and finish events, which are relayed as
 * this class's events. AplicarTo either restarts the player when the video, cut, 360 mode or
 * ObligarPlay require it, or updates pause, visibility, loop and audio in place. Serialisation
 * reads and writes the active property inside a VP_Especifico node, and a finished video advances
 * to the next one and is forced to play.
 */
using UnityEngine;
using System;
using UnityEngine.Video;
using LightShaft.Scripts;
using System.Text;

public class VideoPlayerAssetController : ControllerAssets
{

    /// <summary>
    /// Typed view over the base property; the cast throws if the base holds a property of another
    /// type.
    /// </summary>
    public new VideoPlayerPropiedad PropiedadActiva { get { return (VideoPlayerPropiedad)base.PropiedadActiva; } set { base.PropiedadActiva = value; } }
    public bool is360;
    public YoutubePlayerPTW YoutubePlayerPTW;
    public int IndexVideoCut;
    /// <summary>
    /// One-shot flag set by PlayPause and the finish handler to force a restart in AplicarTo, which
    /// clears it after restarting.
    /// </summary>
    public bool ObligarPlay = false;
    public AudioControllerPTW AudioControllerPTW;
  

    public delegate void argumentoINT(VideoPlayerPropiedad PropiedadActiva);
    public event argumentoINT VideoActivo;
    public event argumentoINT OnVideoStart;
    public event argumentoINT OnVideoPause;
    internal bool IsPlaying => YoutubePlayerPTW.YouTubePlayer.videoPlayer.isPlaying;

    public override void Awake()
    {
        Init();
    }
 

    internal void ToAsset(VideoPlayerPropiedad videoPlayerPropiedad)
    {
        PropiedadActiva = videoPlayerPropiedad;
        YoutubePlayerPTW.Init(Asset.IDAsset, videoPlayerPropiedad.VideoCutActivo, videoPlayerPropiedad.loop, videoPlayerPropiedad.AutoPlay,false, videoPlayerPropiedad.Visible,videoPlayerPropiedad.EnabledControls, videoPlayerPropiedad.MiniaturadelVideo);
        AudioControllerPTW.Init(PropiedadActiva.AudioData, Asset);
    }
    /// <summary>
    /// Creates an empty property on first call, so callers never receive null.
    /// </summary>
    internal VideoPlayerPropiedad FromAsset()
    {
        if (PropiedadActiva == null)
        {
            PropiedadActiva = new VideoPlayerPropiedad();
        }

        return PropiedadActiva;
    }

    /// <summary>
    /// Takes the property from the stored object properties only when none is active. It then
    /// overwrites it from the PropActiva node inside VP_Especifico and reapplies it to the player.
    /// A node read as "0" is treated as absent, and that step is skipped.
    /// </summary>
    public override void FromXML_Especifico(StringBuilder xml)
    {
        if (PropiedadActiva == null)
        {
            PropiedadActiva = (VideoPlayerPropiedad)FromXML_EspecificoObtenerPropiedad(TipoPropiedadObjeto.VideoPlayer);
        }
        string XML_Especifico = new PTW_XML(xml).Nodo("VP_Especifico");
        if (XML_Especifico != "0")
        {
            string XMLPropiedad = new PTW_XML(XML_Especifico).Nodo("PropActiva");
            if (XMLPropiedad != "0")
            {
                PropiedadActiva.FromXML(new StringBuilder(XMLPropiedad));
                ToAsset(PropiedadActiva);
            }
        }
    }

    /// <summary>
    /// Writes an empty VP_Especifico node when there is no active property.
    /// </summary>
    public override StringBuilder ToXML_Especifico()
    {
        PTW_XML PTW_XML = new PTW_XML();
        if(PropiedadActiva != null)
        {
            PTW_XML.CrearNodo("PropActiva", PropiedadActiva.ToXML());
            return PTW_XML.CrearNodoFinal("VP_Especifico",PTW_XML.XML);
        }
        else
        {
            return PTW_XML.CrearNodoFinal("VP_Especifico");
        }
    }

    public override void AplicarTo(PropiedadObjetoPTW propiedad)
    {
        if (propiedad.TipoPropiedadObjeto == TipoPropiedadObjeto.VideoPlayer)
        {
            try
            {
                PropiedadActiva = (VideoPlayerPropiedad)propiedad;
                YoutubePlayerPTW.AsStop = PropiedadActiva.AsStop;
                YoutubePlayerPTW.StartWithPlay = PropiedadActiva.StartWithPlay;
                // A restart needs at least one video cut plus one of these: a forced play, a URL
                // change, a change of 360 mode, or new start or end times for the current cut.
                // Editing only Loop on a loaded video therefore takes the else branch and just
                // updates the player's flags.
                bool reiniciarVideo = PropiedadActiva.VideoCutsCount != 0 && (ObligarPlay || PropiedadActiva.URLDistina(YoutubePlayerPTW.URL) || PropiedadActiva.VideoCutActivo.Force360 != YoutubePlayerPTW.YouTubePlayer.is360 || (YoutubePlayerPTW.VideoCut != null && PropiedadActiva.InicioFinalDistinto(YoutubePlayerPTW.VideoCut.inicio, YoutubePlayerPTW.VideoCut.final)));
                if (reiniciarVideo)
                {
                    YoutubePlayerPTW.Init(Asset.IDAsset, PropiedadActiva.VideoCutActivo, PropiedadActiva.loop, PropiedadActiva.AutoPlay, ObligarPlay, PropiedadActiva.Visible, PropiedadActiva.EnabledControls, PropiedadActiva.MiniaturadelVideo);
                    AudioControllerPTW.Init(PropiedadActiva.AudioData, Asset);
                    ObligarPlay = false;
                }
                else
                {
                    // Pause follows AutoPlay only outside form initialisation and the end of a
                    // position drag, so those actions do not start or stop playback.
                    if (!helperPTW.FormularioPropiedadesController.InicializandoFormulario && !helperPTW.EndDragPosition)
                    {
                        if (PropiedadActiva.AutoPlay)
                        {
                            YoutubePlayerPTW.Pause = false;
                        }
                        else
                        {
                            YoutubePlayerPTW.Pause = true;
                        }
                    }

                    YoutubePlayerPTW.EnabledControls = PropiedadActiva.EnabledControls;
                    YoutubePlayerPTW.Visible = PropiedadActiva.Visible;
                    YoutubePlayerPTW.Loop = PropiedadActiva.loop;
                    YoutubePlayerPTW.TexturaEscena.NamePublic = PropiedadActiva.VideoCutActivo == null ? "" : PropiedadActiva.VideoCutActivo.Name;
                    // Audio is initialised on first use and updated in place afterwards.
                    if (!AudioControllerPTW.Inicializado)
                    {
                        AudioControllerPTW.Init(PropiedadActiva.AudioData, Asset);
                    }
                    else
                    {
                        AudioControllerPTW.AplicarTo(PropiedadActiva.AudioData);
                    }
                }

                base.AplicarTo(propiedad);
            }
            catch (System.Exception ex)
            {
                DebugPTW.LogError("Error en VideoPlayerAsset.AplicarTo: " + ex.Message);
            }
        }
    }

    public override void PostClonado()
    {
        base.PostClonado();

        YoutubePlayerPTW.PostClonado(Asset.IDAsset);

        var colliderExistente = YoutubePlayerPTW.VideoRenderArea.GetComponentInChildren<ColliderControllerPTW>(true);
        if (colliderExistente != null)
        {
            colliderExistente.ClearMaterialesOriginales();
        }
    }


    /// <summary>
    /// On entering play mode, an auto-play video that is not playing is restarted. A 360 video also
    /// turns off the asset's colliders, which ExitPlayMode turns back on.
    /// </summary>
    public override void EnterPlayMode()
    {
        base.EnterPlayMode();
        if (!YoutubePlayerPTW.isPlaying && YoutubePlayerPTW.AutoPlay)
        {
            YoutubePlayerPTW.Stop();
            YoutubePlayerPTW.Play();
        }

        YoutubePlayerPTW.CamaraEventos = helperPTW.CamaraPrincipal_VR_o_3D;

        if (is360)
        {
            DrawPoligonPTW_Controller.EnabledColliders(false);
        }
    }
    public override void ExitPlayMode()
    {
        base.ExitPlayMode();
        // Only a video that is not paused is stopped.
        if (!YoutubePlayerPTW.Pause)
        {
            YoutubePlayerPTW.Stop();
        }

        if (is360)
        {
            DrawPoligonPTW_Controller.EnabledColliders(true);
        }
    }

    /// <summary>
    /// Inicializado guards this so the player event handlers are subscribed only once, even when
    /// Init is called again.
    /// </summary>
    internal void Init()
    {
        if (!Inicializado)
        {
            Inicializado = true;
            YoutubePlayerPTW = gameObject.GetComponentInChildren<YoutubePlayerPTW>(true);
            if(YoutubePlayerPTW == null)
            {
                DebugPTW.LogError("VideoAsset sin YoutubePlayerPTW!!!");
            }
            YoutubePlayerPTW.CamaraEventos = helperPTW.CamaraPrincipal_VR_o_3D;
            YoutubePlayerPTW.OnVideoFinishedEvent += OnVideoFinishedEvent;
            YoutubePlayerPTW.OnVideoStartedEvent += YoutubePlayerPTW_OnVideoStartedEvent;
            YoutubePlayerPTW.OnVideoPausedEvent += YoutubePlayerPTW_OnVideoPausedEvent;
            AudioControllerPTW = gameObject.GetComponentInChildren<AudioControllerPTW>(true);
        }
    }

    private void YoutubePlayerPTW_OnVideoPausedEvent(string url)
    {
        if (PropiedadActiva != null)
        {
            OnVideoPause?.Invoke(PropiedadActiva);
        }
    }

    private void YoutubePlayerPTW_OnVideoStartedEvent(string url)
    {
        if (PropiedadActiva != null)
        {
            OnVideoStart?.Invoke(PropiedadActiva);
        }
    }

    /// <summary>
    /// Advances the property past url. When IndexActivo is -1 nothing more happens; otherwise
    /// ObligarPlay makes AplicarTo restart the player on the new video before listeners are
    /// notified.
    /// </summary>
    private void OnVideoFinishedEvent(string url)
    {
        if (PropiedadActiva != null)
        {
            PropiedadActiva.SiguienteVideo(url);
            if (PropiedadActiva.IndexActivo != -1)
            {
                ObligarPlay = true;
                AplicarTo(PropiedadActiva);
                VideoActivo?.Invoke(PropiedadActiva);
            }
        }
    }

    /// <summary>
    /// Resuming sets ObligarPlay and calls Asset.Refresh, so the next AplicarTo restarts the
    /// player; pausing only sets Pause.
    /// </summary>
    public void PlayPause()
    {
        if (YoutubePlayerPTW.Pause)
        {
            ObligarPlay = true;
            Asset.Refresh();
        }
        else
        {
            YoutubePlayerPTW.Pause = true;
        }
    }
    internal void Stop()
    {
        YoutubePlayerPTW.Stop();
    }

    internal void SetPropiedadActiva(VideoPlayerPropiedad cL)
    {
        PropiedadActiva = cL;
    }
}
