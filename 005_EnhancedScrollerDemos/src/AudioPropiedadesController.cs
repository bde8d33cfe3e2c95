/*
 * Binds an audio settings form (toggles and sliders) to an AudioData instance in both directions.
 * ToForm writes the data into the widgets, and ToData writes the widgets back into the data, then
 * raises ChangeAudioData when something is subscribed. Cancel is the shared flag that stops a
 * ToData call made while ToForm is filling the widgets from overwriting the data halfway through.
 * RefreshForm shows or hides the cover panels for each pass.
 */
using UnityEngine;
using UnityEngine.UI;
public class AudioPropiedadesController : MonoBehaviour
{
    public Toggle AudioEnabled;
    public SliderPTW Volumen;
    public Toggle Is3D;
    public SliderPTW MinDistance;
    public SliderPTW MaxDistance;
    public GameObject Tapar3D;
    public GameObject TaparAudio;

    public AudioData AudioData;
    public Asset Asset;
    /// <summary>
    /// While true, both ToData overloads return without reading any widget; ToForm holds it true
    /// for as long as it writes widget values.
    /// </summary>
    public bool Cancel;
    public bool Inicializado;

    public void Init(AudioData audioData, AssetBase Asset1)
    {
        Inicializado = true;
        this.AudioData = audioData;
        this.Asset = (Asset)Asset1;

        ToForm(this.AudioData);
    }


    public void ToForm(AudioData AudioData)
    {
        Cancel = true;
        this.AudioData = AudioData;
        AudioEnabled.isOn = AudioData.AudioEnabled;
        Volumen.value = AudioData.Volumen;
        Is3D.isOn = AudioData.Is3D;
        MinDistance.value = AudioData.MinDistance;
        MaxDistance.value = AudioData.MaxDistance;
        RefreshForm();
        Cancel = false;



    }




    /// <summary>
    /// Builds a new AudioData from the widgets and leaves the bound AudioData unchanged.
    /// </summary>
    private AudioData ToFormFromAsset()
    {
        AudioData temp = new AudioData();
        temp.AudioEnabled = AudioEnabled.isOn;
        temp.Volumen = Volumen.value;
        temp.Is3D = Is3D.isOn;
        temp.MinDistance = MinDistance.value;
        temp.MaxDistance = MaxDistance.value;
        return temp;
    }

    public void RefreshForm()
    {
        // A cover panel is active while its feature is switched off: unchecking Is3D shows Tapar3D
        // over the distance controls.
        TaparAudio.SetActive(!AudioEnabled.isOn);
        Tapar3D.SetActive(!Is3D.isOn);
    }

    public void ToData()
    {

        if (Cancel)
        {
            return;
        }
        // The widget values are written into the bound instance itself, so the event below passes
        // that same object.
        ToData(this.AudioData);


        // The event is raised only when at least one handler is attached; with no subscribers, the
        // data is still updated.
        if (!ChangeAudioDataNulo)
        {
            ChangeAudioData(AudioData);
        }

    }



    internal void ToData(AudioData audioData)
    {


        if (Cancel)
        {
            return;
        }

        // The argument becomes the bound instance, and the widget values are then written into it.
        AudioData = audioData;
        AudioData.AudioEnabled = AudioEnabled.isOn;
        AudioData.Volumen = Volumen.value;
        AudioData.Is3D = Is3D.isOn;
        AudioData.MinDistance = MinDistance.value;
        AudioData.MaxDistance = MaxDistance.value;

        RefreshForm();
    }
    public delegate void AudioDataDelegado(AudioData AudioData);
    public event AudioDataDelegado ChangeAudioData;
    public bool ChangeAudioDataNulo
    {
        get
        {


            return ChangeAudioData == null;
        }
    }
    [SerializeField] public GameObject PanelVolumen;
}
