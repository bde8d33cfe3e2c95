/*
 * Form for the SonidoPosicionalPTW property of a path. ToForm_FromPathGameobjectRefresh copies the
 * property into the toggles, the volume slider, the distance fields and the clip button label.
 * ToPath builds a fresh property from the widgets, stores it as a subkey on Path, optionally
 * refreshes, and applies it through the path's ControllerAssets. Clips are picked through
 * SoundPicker, which calls back by method name.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

class SonidoPosicionalPTW_PropiedadesFormularioObjeto3d_Controller : PropiedadesFormularioController
{
    public Toggle ActivarSonido;
    public Toggle LoopSonido;
    public Toggle SpacialBlend;
    public GameObject DistanciaMaxima;
    public Slider Volumen;
    public InputField DistanciaMin;
    public InputField DistanciaMax;
    public EnhancedScrollerDemos.SelectionDemo_PTW4.LayerController_SelectSound SoundPicker;
    public AudioClipPTW AudioClipPTW;
    public Button SelectClipAudio;
    public override void Init(PathGameObject Path, TipoPropiedadObjeto TipoPropiedad, GameObject ScrollBarOpciones, float PosicionCursor)
    {
        base.Init(Path, TipoPropiedad, ScrollBarOpciones, PosicionCursor);
    }

    public override void ToForm_FromPathGameobjectRefresh(Propiedad_BasePTW PropiedadActual)
    {
        if (PropiedadActual.TipoPropiedadObjeto == TipoPropiedadObjeto.AudioSource)
        {
            SonidoPosicionalPTW Propiedad = (SonidoPosicionalPTW)PropiedadActual;

            ActivarSonido.isOn = Propiedad.Activar;
            LoopSonido.isOn = Propiedad.Loop;
            Volumen.value = Propiedad.Volumen;
            DistanciaMin.text = Propiedad.DistanciaMin.ToString();
            DistanciaMax.text = Propiedad.DistanciaMax.ToString();
            // SpacialBlend is stored as a number; helperPTW.buleano converts it here and Bool2Int
            // converts it back in ToPath.
            SpacialBlend.isOn = helperPTW.buleano(Propiedad.SpacialBlend, false);
            AudioClipPTW = Propiedad.AudioClipPTW;

            if (Propiedad.AudioClipPTW.Clip != null)
            {
                SelectClipAudio.GetComponentInChildren<Text>().text = AudioClipPTW.Clip.name;
            }
            else
            {
                SelectClipAudio.GetComponentInChildren<Text>().text = helperPTW.Traducir("Selecciona un Sonido");
            }


            // The max-distance controls are shown only when spatial blend is on.
            DistanciaMaxima.gameObject.SetActive(SpacialBlend.isOn);
        }
    }

    public void SelectClipAudio_Click()
    {
        // Passes this object and the callback's name. The picker later invokes
        // LayerController_SelectSound_Select with the chosen clip.
        SoundPicker.Show(gameObject, "LayerController_SelectSound_Select");
    }

    public void LayerController_SelectSound_Select(AudioClipPTW AudioClip)
    {
        AudioClipPTW = AudioClip;
        SelectClipAudio.GetComponentInChildren<Text>().text = AudioClip.Clip.name;
        SoundPicker.Hide();
        ToPath();
    }


    public override void ToPath()
    {
        ToPath(true);
    }

    public override void ToPath(bool Refresh)
    {
        SonidoPosicionalPTW Propiedad = new SonidoPosicionalPTW();
        Propiedad.Activar = ActivarSonido.isOn;
        Propiedad.Loop = LoopSonido.isOn;
        Propiedad.Volumen = Volumen.value;
        // Distance text is parsed with helperPTW.ToFloat.
        Propiedad.DistanciaMin = helperPTW.ToFloat(DistanciaMin.text);
        Propiedad.DistanciaMax = helperPTW.ToFloat(DistanciaMax.text);
        Propiedad.SpacialBlend = helperPTW.Bool2Int(SpacialBlend.isOn);
        Propiedad.AudioClipPTW = AudioClipPTW;

        // A new property instance is created on every call.
        Path.CrearSubKey_PropObjeto(Propiedad);

        if (Refresh)
        {
            helperPTW.Refresh();
        }

        Path.ControllerAssets.AplicarTo(Propiedad);
    }

    /// <summary>
    /// Spin clicks skip the global refresh; the end of a drag runs ToPath with refresh.
    /// </summary>
    public void SpinClick_MinMax()
    {
        ToPath(false);
    }

    public void OnEndDrag_SpinController()
    {
        ToPath();
    }
}
