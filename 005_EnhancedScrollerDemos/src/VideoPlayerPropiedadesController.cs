/*
 * Edits the video player settings of the first selected asset. Init binds the form to that asset's
 * VideoPlayerAssetController and its events. ToForm and UpdateForm copy the active
 * VideoPlayerPropiedad and its current video cut into the widgets, and ToPath writes the widgets
 * back and refreshes the asset. The RecordSet control steps through, adds and deletes video cuts.
 * The Cargando flag keeps form writes and data writes from triggering each other, and FromToPath
 * keeps ToForm from reloading the form while ToPath is writing.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoPlayerPropiedadesController : PropiedadesFormularioController

{

    public RecordSetControlPTW RecordSet;
    public GameObject TaparVideosCuts;
    public InputField URL;
    public InputField VideoCutName;
    public Toggle Force360;
    public Toggle Visible;
    public Toggle Autoplay;
    public Toggle AsStop;
    public Toggle EnableControls;
    public Toggle MiniaturadelVideo;



    public Toggle CutVideo;
    public GameObject TaparCutVideo;


    public InputFieldTime inicio;
    public InputFieldTime final;




    public Toggle ToEnd;
    public GameObject TaparFinal;

    public Toggle loop;

    public GameObject Play;
    public GameObject Stop;

    public VideoPlayerAssetController VideoPlayerAsset;
    public AudioPropiedadesController AudioPropiedades;

    bool CancelRefresh = false;
    /// <summary>
    /// Only the first asset is checked, so Assets must be set before this is read.
    /// </summary>
    public bool Is360 { get { return Assets[0].TipoGameObject == TipoGameObject.VideoPlayer360; } }
    public override void OnDisable()
    {
        base.OnDisable();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Awake()
    {
        base.Awake();
    }

    public VideoPlayerPropiedad FromAsset()
    {
        return VideoPlayerAsset.FromAsset();
    }
    /// <summary>
    /// While the mesh maker is being edited, a fresh property is built from the asset controller
    /// with PorcentajeSubSegmento 0 and stored into the active path through AddorModifySubkey.
    /// Otherwise the active VideoPlayer subkey of the path is read and cast, and the result may be
    /// null.
    /// </summary>
    public VideoPlayerPropiedad DameSubkeyActiva(AssetBase Asset)
    {
        VideoPlayerPropiedad PL;
        if (helperPTW.EditandoMeshMaker)
        {
            PL = FromAsset();
            PL.PorcentajeSubSegmento = 0;
            Asset.PathActivo.AddorModifySubkey(PL, true);
        }
        else
        {
            PL = (VideoPlayerPropiedad)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.VideoPlayer);
        }
        return PL;


    }
    /// <summary>
    /// IniciandoFormulario keeps ToForm errors quiet during setup. Handlers on a previous
    /// controller are removed before the new controller is fetched, so switching assets does not
    /// leave them attached twice. With no active property, the RecordSet starts empty.
    /// </summary>
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        IniciandoFormulario = true;
        if (VideoPlayerAsset != null)
        {
            AsociarEventos(false);
        }
        this.Assets = Assets;
        VideoPlayerAsset = Assets[0].DameController<VideoPlayerAssetController>();
        Force360.gameObject.SetActive(Is360);
        EnableControls.gameObject.SetActive(!Is360);
        AsociarEventos(true);
        base.Init(Assets, TipoPropiedad);
        VideoPlayerPropiedad PL = DameSubkeyActiva(Assets[0]);
        if (PL != null)
        {


            AudioPropiedades.Init(PL.AudioData, this.Asset);
            RecordSet.Init(0, PL.VideoCutsCount, true,true);
        }
        else
        {
            RecordSet.Init(0, 0, true, true);
        }
        IniciandoFormulario = false;
    }

    /// <summary>
    /// An index of -1 means no cut is active, and in that case the RecordSet keeps its position.
    /// </summary>
    private void VideoPlayerAsset_VideoActivo(VideoPlayerPropiedad PropiedadActiva)
    {
        if (PropiedadActiva.IndexActivo != -1)
        {
            CancelRefresh = true;
            RecordSet.IndexActual = PropiedadActiva.IndexActivo;
            CancelRefresh = false;
        }
    }

    /// <summary>
    /// Clearing the controller after unhooking means the next Init does not try to unhook again.
    /// </summary>
    public override void Disabled()
    {

        base.Disabled();
        if (VideoPlayerAsset != null)
        {
            AsociarEventos(false);
            VideoPlayerAsset = null;
        }
    }



    /// <summary>
    /// Adds or removes the same four handlers, so VideoPlayerAsset and AudioPropiedades must both
    /// be assigned.
    /// </summary>
    public void AsociarEventos(bool Asociar)
    {
        if (Asociar)
        {
            VideoPlayerAsset.VideoActivo += VideoPlayerAsset_VideoActivo;
            VideoPlayerAsset.OnVideoPause += VideoPlayerAsset_OnVideoPause;
            VideoPlayerAsset.OnVideoStart += VideoPlayerAsset_OnVideoStart;
            AudioPropiedades.ChangeAudioData += AudioPropiedades_ChangeAudioData;
        }
        else
        {
            VideoPlayerAsset.VideoActivo -= VideoPlayerAsset_VideoActivo;
            VideoPlayerAsset.OnVideoPause -= VideoPlayerAsset_OnVideoPause;
            VideoPlayerAsset.OnVideoStart -= VideoPlayerAsset_OnVideoStart;
            AudioPropiedades.ChangeAudioData -= AudioPropiedades_ChangeAudioData;
        }
    }

    /// <summary>
    /// Any audio change is written straight back to the path, with a refresh.
    /// </summary>
    private void AudioPropiedades_ChangeAudioData(AudioData AudioData)
    {
        this.ToPath();
    }

    private void VideoPlayerAsset_OnVideoStart(VideoPlayerPropiedad PropiedadActiva)
    {
        RefreshPlayStop(true);
    }

    private void VideoPlayerAsset_OnVideoPause(VideoPlayerPropiedad PropiedadActiva)
    {

        RefreshPlayStop(false);

    }


    /// <summary>
    /// Only VideoPlayer properties are handled. Cargando is held while the base class and RecordSet
    /// are reset, so handlers such as RecordSet_Change return early. It is cleared before
    /// UpdateForm, which does nothing while Cargando is set.
    /// </summary>
    public override void ToForm_FromPathGameobjectRefresh(Propiedad_BasePTW PropiedadActual)
    {
        if (PropiedadActual.TipoPropiedadObjeto == TipoPropiedadObjeto.VideoPlayer)
        {
            Cargando = true;
            base.ToForm_FromPathGameobjectRefresh(PropiedadActual);
            VideoPlayerPropiedad VideoPlayer = (VideoPlayerPropiedad)PropiedadActual;
            if (VideoPlayer.VideoCutActivo != null)
            {
                RecordSet.Init(0, VideoPlayer.VideoCutsCount, true, true);
            }
            else
            {
                RecordSet.ResetPTW();
            }
            
            Cargando = false;
            UpdateForm(VideoPlayer);
        }
    }
    





    /// <summary>
    /// Cargando is set for the whole copy, so widget change events that call ToPath return without
    /// writing half-filled values back. It is cleared after the catch, so it is released even when
    /// an exception is logged.
    /// </summary>
    public void UpdateForm(VideoPlayerPropiedad CL)
    {
        if (Cargando)
        {
            return;
        }
        Cargando = true;
        try
        {


            Visible.isOn = CL.Visible;
            // The cut fields are filled only when cuts exist; with none, TaparVideosCuts covers
            // them.
            if (CL.VideoCutsCount > 0)
            {
                URL.text = CL.VideoCutActivo.URL;

                inicio.TiempoTotal = CL.VideoCutActivo.inicio;
                final.TiempoTotal = CL.VideoCutActivo.final;
                VideoCutName.text = CL.VideoCutActivo.Name;

              




                CutVideo.isOn = CL.VideoCutActivo.CutVideo;
                ToEnd.isOn = CL.VideoCutActivo.ToEnd;
                Force360.isOn = CL.VideoCutActivo.Force360;

            }
            TaparVideosCuts.SetActive(CL.VideoCutsCount <= 0);
            Autoplay.isOn = CL.AutoPlay;
            AsStop.isOn = CL.AsStop;
            EnableControls.isOn = CL.EnabledControls;
            MiniaturadelVideo.isOn = CL.MiniaturadelVideo;
            loop.isOn = CL.loop;



            // The audio panel is initialized on the first update that finds it uninitialized.
            if (!AudioPropiedades.Inicializado)
            {
                AudioPropiedades.Init(CL.AudioData, this.Asset);
            }
            AudioPropiedades.ToForm(CL.AudioData);
            // The URL and Force360 fields are locked while the video plays.
            URL.interactable = !VideoPlayerAsset.IsPlaying;
            Force360.interactable = URL.interactable;
            RefreshForm();




        }
        catch (System.Exception ex)
        {
            DebugPTW.logError("Errir en UpdateForm!!: " + ex.Message);
            // Manejo de excepciones
        }
        Cargando = false;







    }

    public void Audio_Change()
    {
        ToPath();
    }

    /// <summary>
    /// The cut fields are covered while CutVideo is off, and the end time is covered while ToEnd is
    /// on.
    /// </summary>
    public void RefreshForm()
    {
        TaparCutVideo.SetActive(!CutVideo.isOn);
        TaparFinal.SetActive(ToEnd.isOn);
    }
    /// <summary>
    /// Skipped while ToPath is writing, so its own refresh does not reload the form mid-write.
    /// Errors raised during Init are dropped silently; later errors reset Cargando and are logged.
    /// </summary>
    public override void ToForm()
    {
        try
        {
            

            
            if (!FromToPath && Assets != null)
            {
                VideoPlayerPropiedad PL = DameSubkeyActiva(Assets[0]);
                UpdateForm(PL);

            }
        }
        catch (System.Exception e)
        {
            if (!IniciandoFormulario)
            {
                Cargando = false;
                Debug.LogError("Error en ToForm: " + e.StackTrace);
            }
        }
    }

    public void URL_EndEdit()
    {
        ToPath();
    }
    public override void ToPath()
    {
        ToPath(true);
    }

    /// <summary>
    /// Playback is requested through ObligarPlay and an asset refresh; URL and Force360 stay locked
    /// until Stop.
    /// </summary>
    public void Play_Click()
    {
        VideoPlayerAsset.ObligarPlay = true;
        URL.interactable = false;
        Force360.interactable = URL.interactable;
        Assets[0].Refresh();
        RefreshPlayStop(true);
    }

    public void Stop_Click()
    {
        VideoPlayerAsset.Stop();
        URL.interactable = true;
        Force360.interactable = URL.interactable;
        RefreshPlayStop(false);
    }


    /// <summary>
    /// Exactly one of the Play and Stop buttons is shown. Force360 is not touched here, unlike in
    /// the click handlers.
    /// </summary>
    public void RefreshPlayStop(bool play)
    {
        if (play)
        {
            URL.interactable = false;
            Play.SetActive(false);
            Stop.SetActive(true);
        }
        else
        {
            URL.interactable = true;
            Play.SetActive(true);
            Stop.SetActive(false);
        }
    }
    
    /// <summary>
    /// Returns while the form is loading, and base.ToPath runs before the flags are set. Both flags
    /// stay set while PL is written, so ToForm and nested ToPath calls do nothing, and the cut
    /// fields are written only when an active cut exists. With Refresh false, the form is reloaded
    /// from PL directly; that call clears Cargando along the way, so UpdateForm runs. A null PL
    /// raises an exception that is logged, and both flags are still cleared afterwards.
    /// </summary>
    public override void ToPath(bool Refresh)
    {
        if (Cargando)
        {
            return;
        }
        base.ToPath(Refresh);
        try
        {
            Cargando = true;
            FromToPath = true;
            VideoPlayerPropiedad PL = DameSubkeyActiva(Assets[0]);
            PL.Visible = Visible.isOn;
            PL.AutoPlay = Autoplay.isOn;
            PL.AsStop = AsStop.isOn;
            PL.EnabledControls = EnableControls.isOn;
            PL.MiniaturadelVideo = MiniaturadelVideo.isOn;




            if (PL.VideoCutActivo != null)
            {
                PL.IndexActivo = RecordSet.IndexActual;

                PL.VideoCutActivo.URL = URL.text;




                PL.VideoCutActivo.Name =  VideoCutName.text;

                PL.VideoCutActivo.CutVideo = CutVideo.isOn;
                PL.VideoCutActivo.inicio = inicio.TiempoTotal;
                PL.VideoCutActivo.ToEnd = ToEnd.isOn;
                PL.VideoCutActivo.final = final.TiempoTotal;
                PL.VideoCutActivo.Force360 = Force360.isOn;



            }

            PL.loop = loop.isOn;
            AudioPropiedades.ToData(PL.AudioData);
            RefreshForm();

            if (Refresh)
            {
                Assets[0].Refresh();
            } else
            {
                ToForm_FromPathGameobjectRefresh(PL);
            }
            
        }
        catch (System.Exception e)
        {
            Debug.LogError("Error en ToPath: " + e.StackTrace);
        }
        Cargando = false;
        FromToPath = false;
    }



    

    /// <summary>
    /// Ignored while loading. Otherwise the chosen cut becomes active on the property and ToForm
    /// reloads the fields.
    /// </summary>
    public void RecordSet_Change(int indexActual)
    {
        if (Cargando)
        {
            return;
        }
        if (Assets != null)
        {
            VideoPlayerPropiedad PL = DameSubkeyActiva(Assets[0]);
            if (PL != null)
            {
                PL.IndexActivo = indexActual;
            }
        }
        ToForm();
    }

    public void RecordSet_Vacio()
    {
        TaparVideosCuts.SetActive(true);
    }

    /// <summary>
    /// An index past the end is clamped so the new cut is appended: with 3 cuts and index 5, it is
    /// inserted at 3 and the RecordSet moves to 3. Adding a cut uncovers the cut fields.
    /// </summary>
    public void RecordSet_Add(int indexActual)
    {
        VideoPlayerPropiedad PL;
        PL = DameSubkeyActiva(Assets[0]);
        if (PL != null)
        {
            VideoCut VC = new VideoCut();
            if (indexActual> PL.VideoCutsCount)
            {
                indexActual = PL.VideoCutsCount;
                RecordSet.SetIndex(indexActual);
            }
           
            PL.VideoCutsInsert(indexActual, VC);
            TaparVideosCuts.SetActive(false);
        }
    }



    /// <summary>
    /// The cut fields are not covered here; RecordSet_Vacio does that.
    /// </summary>
    public void RecordSet_Delete(int indexActual)
    {
        VideoPlayerPropiedad PL;
        PL = DameSubkeyActiva(Assets[0]);
        if (PL != null)
        {
            PL.VideoCutsRemoveAt(indexActual);
        }
    }
}
