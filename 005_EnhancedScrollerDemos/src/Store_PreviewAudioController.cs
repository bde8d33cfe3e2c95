/*
 * Previews an audio asset from the store, with a waveform image, a duration label and a seek
 * slider. Init, given a new asset ID, resets playback and calls DescargarXML. That posts a request
 * whose reply, in HttpXML_OnOK, yields a bundle list; DescargarBundles then downloads the first
 * bundle, and Bundle_OK takes its clip and assigns it to Audio. Assigning Audio loads or draws the
 * waveform and sets the duration. Play and stop use this object's AudioSource when one is set,
 * otherwise the shared AudioSource on AssetStoreController. LateUpdate mirrors playback time into
 * the label and slider, and SliderCancel keeps those updates from being treated as user seeks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class Store_PreviewAudioController : MonoBehaviour
{
    public string idassetDB;
  
    public Text Duracion;
    public Slider Slider;

    AssetBundle Bundle;
    public string IDBundle;
    private AudioClip _Audio;
    public RawImage WaveImage;
    internal AudioSource AudioSource;
    public RectTransform WaveImageRect;

    public GameObject StopIcon;
    /// <summary>
    /// This drawer is kept for the object's lifetime; its Texture2D is destroyed and rebuilt each
    /// time a new clip is assigned.
    /// </summary>
    PorralCore.DrawWaveFromAudioClip WaveTexture = new PorralCore.DrawWaveFromAudioClip();

   
    public AudioClip Audio
    {
        get
        {
            return _Audio;
        }
        set
        {
            // Assigning the clip that is already set does nothing, so the waveform is not rebuilt.
            if (_Audio != value)
            {
                _Audio = value;
             

                if (_Audio != null)
                {
                    //destruimos las texturas de la imagen y la de la memoria
                    DestroyImmediate(WaveImage.texture);
                    DestroyImmediate(WaveTexture.Texture2D);

                    // With ObligarCrearTextura set, the cache is skipped, so the waveform is
                    // redrawn and the cached image overwritten.
                    if (!ObligarCrearTextura)
                        WaveImage.texture = HelperCache.SacarTexturadeCache_Miniaturas(_Audio.name + "_" + IDBundle + ".png", "miniaturas");
                    if (WaveImage.texture == null)
                    {
                        WaveTexture.Init(_Audio, true, WaveImageRect.rect.size);

                        // The cache key is the clip name, "_", the bundle ID and ".png". IDBundle
                        // is set in DescargarBundles before the bundle arrives, so the key matches
                        // the bundle the clip came from.
                        HelperCache.GuardarTextureenCache_Miniaturas(WaveTexture.Texture2D, _Audio.name + "_" + IDBundle + ".png", "miniaturas");
                        WaveImage.texture = WaveTexture.Texture2D;
                    }

                    Duracion.text = _Audio.length.ToTimeString();
                }
                else
                {
                    Duracion.text = "--.--";
                    WaveImage.texture = null;
                }


            }
        }
    }

    bool _playing = false;
    public bool Playing
    {
        get
        {
            return _playing;
        }
        set
        {
            _playing = value;


            StopIcon.SetActive(_playing);
            // The component is enabled only while playing, so LateUpdate, and with it the progress
            // tracking, runs only during playback.
            enabled = value;
            if (_Audio != null)
            {
                Duracion.text = _Audio.length.ToTimeString();
            }
            else
            {
                Duracion.text = "--:--";
            }

            Slider.gameObject.SetActive(value);
            WaveImage.color = value ? Color.white : Color.black;
        }
    }

    public void LateUpdate()
    {
        if (Audio != null)
        {

            // Without its own AudioSource, this preview follows the shared source only while that
            // source holds this clip; if another preview is playing, this one is left alone.
            if (AudioSource == null && helperPTW.CintaMain_MeshEditor.AssetStoreController.AudioSource.clip == Audio)
            {
                Duracion.text = _Audio.length.ToTimeString() + " / " + helperPTW.CintaMain_MeshEditor.AssetStoreController.AudioSource.time.ToTimeString();
                // Slider_Click ignores changes made while SliderCancel is set, so moving the
                // slider to show progress does not seek the source. For example, 15 s into a 60 s
                // clip sets the slider to 0.25.
                SliderCancel = true;
                Slider.value = helperPTW.CintaMain_MeshEditor.AssetStoreController.AudioSource.time / _Audio.length;
                SliderCancel = false;

                // Once the source stops, including when the clip reaches its end, Playing turns
                // false, which also disables this component.
                if (!helperPTW.CintaMain_MeshEditor.AssetStoreController.AudioSource.isPlaying)
                {
                    Playing = false;
                }
            }
            else if (AudioSource != null)
            {
                Duracion.text = _Audio.length.ToTimeString() + " / " + AudioSource.time.ToTimeString();
                SliderCancel = true;
                Slider.value = AudioSource.time / _Audio.length;
                SliderCancel = false;

                if (!AudioSource.isPlaying)
                {
                    Playing = false;
                }

            }
        }
    }

    /// <summary>
    /// Only the XML request is cancelled here; OnDisable calls this, so hiding the preview drops a
    /// pending request.
    /// </summary>
    public void Dispose()
    {
        if (HTTPPTW != null)
        {
            HTTPPTW.Dispose();
            HTTPPTW = null;
        }
    }
    public void Init(TileAssetStore tile, bool ObligarCrearTextura)
    {
        Init(tile.idassetDB, ObligarCrearTextura);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void Init(string idassetDB, bool ObligarCrearTextura)
    {
        // Re-initialising with the same asset ID keeps the loaded clip and only shows the preview
        // again.
        if (this.idassetDB != idassetDB)
        {
            Dispose();
            if (HttpBundle != null)
            {
                HttpBundle.Dispose();
                HttpBundle = null;
            }

            this.idassetDB = idassetDB;
            // Playback is reset before the clip is cleared, so the icon, slider and label return
            // to their idle look.
            Playing = false;
            Audio = null;
            SliderCancel = true;
            Slider.value = 0;
            SliderCancel = false;
            // The flag is stored for the next Audio assignment, which happens when the bundle
            // arrives.
            this.ObligarCrearTextura = ObligarCrearTextura;

            DescargarXML();
        }

        Show();
    }

    private bool ObligarCrearTextura;

    public void Play_Click()
    {


        if (Audio != null)
        {
            if (!Playing)
            {
                if (AudioSource == null)
                {
                    // The shared controller is handed this preview and the slider position, so it
                    // can start from where the slider is.
                    helperPTW.CintaMain_MeshEditor.AssetStoreController.PlaySound(this, Slider.value);
                }
                else
                {
                  
                        PlaySound();

                }
            }
            else
            {
                if (AudioSource == null)
                {
                    helperPTW.CintaMain_MeshEditor.AssetStoreController.StopSound();
                }
                else
                {
                  
                        StopSound();

                }
            }
        }
        else
        {
            // With no clip loaded yet, pressing play retries the download; DescargarXML does
            // nothing while a request is still pending.
            DescargarXML();
        }


    }

    internal void PlaySound()
    {

        AudioSource.clip = Audio;
        // Playback starts at length times the slider position; a slider at 0.5 on a 40 s clip
        // starts at 20 s.
        AudioSource.time = Audio.length * Slider.value;
        AudioSource.Play();
        Playing = true;
    }

    internal void StopSound()
    {
        AudioSource.Stop();
        Playing = false;
    }

    public void DescargarXML()
    {
        // HTTPPTW doubles as the "request in progress" flag. It is cleared on error, on a rejected
        // reply and once the bundle download ends, which lets a later call retry.
        if (HTTPPTW == null)
        {
            string url = helperPTW.ServidorURL + "/Formularios/Account/AssetstoreXML.aspx";
            HTTPPTW = new PorralCore.HTTPPTW(url);
            HTTPPTW.AddField("idasset", idassetDB);
            HTTPPTW.AddField("idusuario", Ologin.IDUsuario);
            HTTPPTW.Send(false, HttpXML_OnOK, HttpXML_OnError, HttpXML_OnProgress);

            BundlesaCargar = null;


        }
    }

    private void OnDisable()
    {
        Dispose();
    }

    public List<Bundle> BundlesaCargar;
    PorralCore.HTTPPTW HTTPPTW;
    private void HttpXML_OnError(string result, PorralCore.HTTPPTW HTTPPTW)
    {

        this.HTTPPTW = null;
    }

    private void HttpXML_OnOK(string result, PorralCore.HTTPPTW HTTPPTW)
    {

        string[] respuesta0 = result.Split("#".ToCharArray());
        // "OK" carries a Base64 payload in the second field. "OKnc" carries the payload as plain
        // text after the prefix, and that text is taken with Substring because it contains '#'
        // markers itself.
        if (respuesta0[0] == "OK" || respuesta0[0] == "OKnc")
        {
            if (respuesta0[0] == "OK")
            {
                string xmlemtrada = respuesta0[1].Decode64toString();

                DebugPTW.Log(xmlemtrada);



                
                // The text after the first "#bundlesPTW#" marker is what crearListaBundles turns
                // into the bundle list.
                BundlesaCargar = helperPTW.escenaMM.crearListaBundles(xmlemtrada.Split(new[] { "#bundlesPTW#" }, System.StringSplitOptions.None)[1]);
            }
            else
            {
                string xmlemtrada = result.Substring(respuesta0[0].Length + 1);
                BundlesaCargar = helperPTW.escenaMM.crearListaBundles(xmlemtrada.Split(new[] { "#bundlesPTW#" }, System.StringSplitOptions.None)[1]);
            }

            DescargarBundles();
        }
        else
        {
            // Any other reply clears the request, so pressing play later can ask again.
            this.HTTPPTW = null;
        }
    }


    void DescargarBundles()
    {
        // Only the first bundle in the list is downloaded; an mm value of 0 selects the ".unity3d"
        // file and any other value ".sixmm".
        string extension = BundlesaCargar[0].mm == 0 ? ".unity3d" : ".sixmm";

        string url = helperPTW.ServidorURLCargaFichero + "/SIX/bundles/" + BundlesaCargar[0].PathDB + "/" + BundlesaCargar[0].BundlefileTablaBundles + "_" + helperPTW.Plataforma() + extension;

        IDBundle = BundlesaCargar[0].IDBundle;
        HttpBundle = new PorralCore.HTTPPTW(url);
        HttpBundle.GetAssetBundle(url, Bundle_OK, Bundle_Error, Bundle_Progress);
    }



  
    bool SliderCancel;
    public void Slider_Click()
    {
        if (AudioSource == null)
        {
            // The shared source is only seeked while it holds this clip.
            if ((!SliderCancel))
                if (helperPTW.CintaMain_MeshEditor.AssetStoreController.AudioSource.clip == Audio)
            {
                helperPTW.CintaMain_MeshEditor.AssetStoreController.AudioSource.time = _Audio.length * Slider.value;

            }
        }
        else
        {
            if (!SliderCancel)
                AudioSource.time = _Audio.length * Slider.value;

        }
    }
    private void Bundle_Progress(float progreso, float bytes, float TotalBytes, PorralCore.HTTPPTW HTTPPTW)
    {

    }
    private void Bundle_Error(string result, PorralCore.HTTPPTW HTTPPTW)
    {
        HttpBundle = null;


        // Clearing HTTPPTW here as well lets a later Play_Click restart the whole download.
        this.HTTPPTW = null;
    }

    PorralCore.HTTPPTW HttpBundle;
    private void Bundle_OK(string result, PorralCore.HTTPPTW HTTPPTW)
    {

        Bundle = HTTPPTW.bundleDescargado;
        if (Bundle != null)
        {
            // The clip is taken from the asset at index 1 of the bundle's asset names, loaded as a
            // GameObject, from the first AudioSource among its children.
            GameObject asset_bundlePrefab = (GameObject)Bundle.LoadAsset(Bundle.GetAllAssetNames()[1]);

            Audio = asset_bundlePrefab.GetComponentInChildren<AudioSource>().clip;
        }

        HttpBundle = null;

        // Both request fields are cleared whether or not a bundle arrived, so a later Play_Click
        // with no clip starts over.
        this.HTTPPTW = null;
    }

    private void HttpXML_OnProgress(float progreso, float bytes, float TotalBytes, PorralCore.HTTPPTW HTTPPTW)
    {
    }

    public void SetActive(bool valor)
    {
        gameObject.SetActive(valor);
    }
}
