/*
 * Runs the microphone setup panel. It lists the devices in a dropdown, fits the sample-rate slider
 * to the chosen device and tells MicrofonoCambiado subscribers which device to use. While enabled
 * it takes AudioRec's recorded datagrams, plays them through a test reader, adds up their bytes
 * and drives a level bar in FixedUpdate. Awake publishes the panel as
 * HelperNetWork.Panelmicrocontroller.
 */
using PorralCore;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class PanelMicroController : MonoBehaviour
{
    public delegate void MicrofonoCambiadoDelegado(string NombreNuevoMicrofono, bool obligar);

    public Slider LimiteGrabacion;
    public Image ActivoImagen;
    public AudioMixer AudioMixer;
    public AudioRECPTW AudioRec;
    public AudioMicroController PanelAudioMicro;
    public AudioSource AudioSource;
    public AudioStreamReaderPTW AudioReaderPruebaMicro;
    public Toggle EnabledMicro;
    public TMP_Dropdown Microfonos;
    public Slider Frecuencia;
    public Slider Ecualizador;
    public Text AnchoBandaAudioText;
    public float AnchoBandaAudio;
    int SubirEcualizador;
    public int MicrosEncontrados;
    public bool Inicializado;
    bool _MicrofonoActivo;

    public event MicrofonoCambiadoDelegado MicrofonoCambiado;

    /// <summary>
    /// Returns "" for the placeholder entry or when the index lookup throws.
    /// </summary>
    public string MicrofonoSeleccionado
    {
        get
        {
            try
            {
                if (Microfonos.options[Microfonos.value].text == "No Microphone") return "";
                return Microfonos.options[Microfonos.value].text;
            }
            catch (System.Exception)
            {
                return "";
            }
        }
    }

    public bool MicrofonoActivo
    {
        get { return _MicrofonoActivo; }
        // Also colours the indicator red while recording and white otherwise.
        set
        {
            _MicrofonoActivo = value;
            ActivoImagen.color = _MicrofonoActivo ? Color.red : Color.white;
        }
    }

    /// <summary>
    /// Needs an exact text match and returns -1 when no option matches.
    /// </summary>
    public int SeleccionarMicrofono(string microfononame)
    {
        for (int i = 0, len = Microfonos.options.Count; i < len; i++)
        {
            if (Microfonos.options[i].text == microfononame) return i;
        }
        return -1;
    }

    void Awake()
    {
        HelperNetWork.Panelmicrocontroller = this;
    }

    void Start()
    {
        SetAudioMixer(0);
    }

    /// <summary>
    /// Both the test AudioSource and the effects panel take the first group that FindMatchingGroups
    /// returns for the mixer at index. A bad index is silently ignored.
    /// </summary>
    public void SetAudioMixer(int index)
    {
        try
        {
            AudioSource.outputAudioMixerGroup = HelperNetWork.NetworkControllerPTW.AudioMixers[index].FindMatchingGroups("")[0];
            PanelAudioMicro.AudioMixerGroup = HelperNetWork.NetworkControllerPTW.AudioMixers[index].FindMatchingGroups("")[0];
        }
        catch (System.Exception) { }
    }

    public void Init()
    {
        // The device list is built only on the first call, but the limit slider is refreshed on
        // every call.
        if (!Inicializado)
        {
            Refrehs_Click();
            Inicializado = true;
        }
        if (LimiteGrabacion != null) LimiteGrabacion.value = HelperNetWork.limiteGrabacion;
    }

    public void LimiteGrabacion_Change()
    {
        HelperNetWork.limiteGrabacion = LimiteGrabacion.value;
    }

    void OnDisable()
    {
        // Unsubscribes before disposing, so no datagram reaches a disposed reader; OnEnable does
        // the reverse.
        AudioRec.RecMicroDatagrams -= AudioRec_RecMicroDatagrams;
        AudioReaderPruebaMicro.Dispose();
    }

    void OnEnable()
    {
        AudioReaderPruebaMicro.Init();
        AudioRec.RecMicroDatagrams += AudioRec_RecMicroDatagrams;
    }

    private void AudioRec_RecMicroDatagrams(DatagramasPTW Datagramas)
    {
        int len = Datagramas.Datagramas.Count;
        for (int i = 0; i < len; i++)
        {
            // Each datagram is rebuilt from its own Datos bytes before playback.
            Datagramas.Datagramas[i] = Datagramas.Datagramas[i].DatagramaPTWFromBytes(Datagramas.Datagramas[i].Datos, true);
        }
        AudioReaderPruebaMicro.FromDatagramas(Datagramas);
        AnchoBandaAudio += Datagramas.Bytes(CanalComunicacion.CanalAudio);
        AnchoBandaAudioText.text = AnchoBandaAudio.ToStringSizeMemory(" ");
        // The level target is the number of datagrams in this batch, capped at the slider maximum.
        SubirEcualizador = Mathf.Min(len, (int)Ecualizador.maxValue);
    }

    /// <summary>
    /// With a target of 3 and the bar at 0, one step raises it to 10. The next step clears the
    /// target, and the bar then drops by 1 per step. At 0 it subtracts 10, which the slider clamps
    /// to its minimum.
    /// </summary>
    void FixedUpdate()
    {
        if (SubirEcualizador != 0 && Ecualizador.value < SubirEcualizador)
        {
            Ecualizador.value += 10f;
        }
        else
        {
            SubirEcualizador = 0;
            if (Ecualizador.value > SubirEcualizador) Ecualizador.value--;
            else Ecualizador.value -= 10f;
        }
    }

    public void Refrehs_Click()
    {
        CargarMicrofonos();
        ToData();
    }

    public void CargarMicrofonos()
    {
        Frecuencia.value = AudioRecConfig.frequency;
        // The device chosen before is read first, because clearing the options resets the
        // selection to the placeholder; below it is chosen again while it is still listed.
        string seleccionAnterior = MicrofonoSeleccionado;
        Microfonos.ClearOptions();
        string[] dispositivos = Microphone.devices;
        MicrosEncontrados = dispositivos.Length;

        List<TMP_Dropdown.OptionData> opciones = new List<TMP_Dropdown.OptionData>();
        TMP_Dropdown.OptionData opcion = new TMP_Dropdown.OptionData("No Microphone");
        opciones.Add(opcion);

        int len = dispositivos.Length;
        for (int i = 0; i < len; i++)
        {
            opcion = new TMP_Dropdown.OptionData(dispositivos[i]);
            opciones.Add(opcion);
        }
        // Options are "No Microphone" at index 0 with the devices from index 1, so len - 1 picks
        // the next-to-last device. With devices A and B, index 1 is A.
        Microfonos.AddOptions(opciones);

        if (len > 0)
        {
            // A previous value of "" selects the placeholder and announces it. "Option A" selects
            // len - 1 and announces it.
            if (seleccionAnterior == "Option A" || seleccionAnterior == "")
            {
                if (seleccionAnterior == "Option A") Microfonos.value = len - 1;
                else Microfonos.value = 0;
                MicroCambiado_Event();
            }
            else
            {
                int indice = SeleccionarMicrofono(seleccionAnterior);
                // A device that is still listed is selected again without notifying subscribers.
                if (indice != -1)
                {
                    Microfonos.value = indice;
                }
                else
                {
                    Microfonos.value = len - 1;
                    MicroCambiado_Event();
                }
            }
        }
        else
        {
            // With no devices the placeholder stays selected and subscribers are still notified.
            MicroCambiado_Event();
        }
    }

    public void MicroCambiado_Event()
    {
        if (MicrofonoSeleccionado != "Option A" && MicrofonoSeleccionado != "No Microphone")
        {
            int minFreq = 0;
            int maxFreq = 0;
            Microphone.GetDeviceCaps(MicrofonoSeleccionado, out minFreq, out maxFreq);
            // When minFreq is 0 the slider is left as it was.
            if (minFreq != 0)
            {
                Frecuencia.minValue = Mathf.Min(8000, minFreq);
                Frecuencia.maxValue = Mathf.Min(44100, maxFreq);
                if (Frecuencia.value > maxFreq) Frecuencia.value = maxFreq;
                if (Frecuencia.value < minFreq) Frecuencia.value = minFreq;
                // This final line sets the value, so the rate becomes half the device maximum but
                // never below the slider minimum. With caps of 16000 to 48000, the range becomes
                // 8000 to 44100 and the value 24000.
                Frecuencia.value = Mathf.Max(Frecuencia.minValue, maxFreq * 0.5f);
                ToData();
            }
        }
    }

    public void Rec_Click()
    {
        // obligar is true only here; ToData sends false.
        MicrofonoCambiado?.Invoke(MicrofonoSeleccionado, true);
    }

    public void ToData()
    {
        try
        {
            // Exceptions thrown by subscribers are swallowed, so a failing handler does not stop a
            // refresh.
            MicrofonoCambiado?.Invoke(MicrofonoSeleccionado, false);
        }
        catch (System.Exception) { }
    }
}
