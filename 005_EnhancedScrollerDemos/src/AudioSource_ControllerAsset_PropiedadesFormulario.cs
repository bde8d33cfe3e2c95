/*
 * Editor panel that binds the first selected asset's AudioSource_ControllerAsset to a percent
 * range slider, a loop toggle, a sound picked from the inventory, and an audio-properties
 * sub-panel. ToForm fills the widgets from the controller's PropiedadActiva only when
 * PropertyDirty is set, with Cancel blocking re-entrant writes meanwhile. ToPath copies the widget
 * values into the active AudioSource subkey of every selected asset and reapplies each one to its
 * GameObject. The inventory selection event is subscribed in Init and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;

public class AudioSource_ControllerAsset_PropiedadesFormulario : PropiedadesFormularioController
{
    public RangeSlider Rango;
    public Toggle Loop;
    public AudioSource_ControllerAsset ControllerAsset;
    public GameObject TaparAudioPreview;
    public GameObject TaparAudioPropiedades;
    public Store_PreviewAudioController PreviewAudio;
    public AudioPropiedadesController AudioPropiedades;
    string IDAssetDB = "";
    public override void Awake()
    {
        if (!Iniciado)
            base.Awake();

        // Subscribes only when AudioPropiedades reports ChangeAudioDataNulo. Any change to the
        // audio data then pushes through ToPath(true).
        if (AudioPropiedades.ChangeAudioDataNulo)
            AudioPropiedades.ChangeAudioData += AudioPropiedades_ChangeAudioData;
    }

    private void AudioPropiedades_ChangeAudioData(AudioData AudioData)
    {
        ToPath(true);
    }

    public void Rango_Change()
    {
        if (!Cancel)
        {
            // The slider works in percent: ValueMin 25 becomes 0.25 of the clip length. Cancel
            // suppresses this while ToForm is filling the widgets.
            ControllerAsset.SetInicioCancion(Rango.ValueMin * 0.01f);
            ToPath();
        }
    }



    public void SeleccionarSonido_Click()
    {
        helperPTW.CintaMain_MeshEditor.Inventario.Show(TipoGameObject.AudioSource);
    }

    private void Inventario_SonidoSeleccionado(string IDAssetDB)
    {
        this.IDAssetDB = IDAssetDB;
        ToPath();
        ToForm();
    }

    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);
        // Only the first asset's controller feeds the form, while ToPath writes to every asset.
        ControllerAsset = Assets[0].DameController<AudioSource_ControllerAsset>();
        // Marked dirty so the ToForm call below is not skipped.
        ControllerAsset.PropertyDirty = true;
        helperPTW.CintaMain_MeshEditor.Inventario.SonidoSeleccionado += Inventario_SonidoSeleccionado;
        ToForm();
    }

    public override void ToForm()
    {
        if (!Cancel && ControllerAsset.PropertyDirty)
        {
            Cancel = true;
            base.ToForm();
            AudioSourcePropiedad CL = ControllerAsset.PropiedadActiva;
            ControllerAsset.PropertyDirty = false;
            ToFormINT(CL);
            Cancel = false;
        }
    }

    void ToFormINT(AudioSourcePropiedad CL)
    {
        PreviewAudio.AudioSource = ControllerAsset.AudioSource;
        PreviewAudio.Audio = helperPTW.DameSonidoTienda(CL.IDAssetDB);
        // Fractions become whole percents by truncation: 0.257 becomes 25.
        Rango.ValueMin = (int)(CL.Range.x * 100);
        Rango.ValueMax = (int)(CL.Range.y * 100);
        this.IDAssetDB = CL.IDAssetDB;
        Loop.SetIsOnWithoutNotify(CL.Loop);

        // With no sound resolved from IDAssetDB, both cover panels stay active over the preview
        // and properties sections.
        if (PreviewAudio.Audio != null)
        {
            PreviewAudio.Show();
            PreviewAudio.Playing = ControllerAsset.AudioSource.isPlaying;
            TaparAudioPreview.SetActive(false);
            TaparAudioPropiedades.SetActive(false);
            AudioPropiedades.Init(CL.AudioData, ControllerAsset.Asset);
        }

        else
        {
            TaparAudioPreview.SetActive(true);
            TaparAudioPropiedades.SetActive(true);
        }
    }

    private void Update()
    {
        // Only ever sets Playing to true; clearing it is left to the preview itself.
        if (ControllerAsset.AudioSource.isPlaying)
        {
            PreviewAudio.Playing = true;
        }
    }

    public override void ToPath()
    {
        ToPath(true);
    }

    public override void ToPath(bool Refresh)
    {
        if (Cargando)
            return;

        base.ToPath(Refresh);
        try
        {
            FromToPath = true;
            int Len = Assets.Length;

            for (int i = 0; i < Len; i++)
            {
                // The cast inside DameSubkeyActiva throws for a subkey of another type, and the
                // catch below then logs only the stack trace.
                AudioSourcePropiedad CL = DameSubkeyActiva(Assets[i]);
                ToPathInt(ref CL);
                if (Refresh)
                {
                    CL.isDirty = true;
                    CL.AplicarTo(Assets[i].GameObject);
                }

                // Refresh runs once per asset inside the loop.
                helperPTW.Refresh();
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError("Error en ToPath: " + ex.StackTrace);
        }
        FromToPath = false;
    }

    void ToPathInt(ref AudioSourcePropiedad CL)
    {
        CL.IDAssetDB = IDAssetDB;
        CL.Range = new Vector2(Rango.ValueMin * 0.01f, Rango.ValueMax * 0.01f);
        CL.Loop = Loop.isOn;
        AudioPropiedades.ToData(CL.AudioData);
    }

    /// <summary>
    /// Both branches read the active AudioSource subkey from the asset's PathActivo.
    /// </summary>
    public AudioSourcePropiedad DameSubkeyActiva(AssetBase Asset)
    {
        AudioSourcePropiedad SPP;
        if (helperPTW.EditandoMeshMaker)
        {
            SPP = (AudioSourcePropiedad)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.AudioSource);

            return SPP;
        }

        SPP = (AudioSourcePropiedad)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.AudioSource);

        return SPP;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        helperPTW.CintaMain_MeshEditor.Inventario.SonidoSeleccionado -= Inventario_SonidoSeleccionado;
    }

}
