/*
 * Records from the selected microphone into the AudioSource clip, shows elapsed time on a slider
 * and an estimated size on a label each frame, then stops and saves the clip under "Sonido_1".
 * Play_click can reload "Sonido_1.wav" from persistent data and play it. RecAudio starts or stops
 * capture according to the toggle. Update advances the timer and calls Stop_Clip when the slider
 * maximum is reached. Stop_Clip ends recording through StopRec, so the slider maximum becomes the
 * recorded length. Guardar_Click raises MandarCancion with the WAV path, the clip and the typed
 * name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GrabarSonido_Controller : MonoBehaviour
{
    public int Frecuencia = 22050;
    public int TiempoGrabacionMaximo = 60;
    public InputField NombreGrabacion;
    public Text Size;
    public Dropdown Microfonos;
    public Toggle GrabarAudio;
    /// <summary>
    /// Raw device names in dropdown order. Microfonos.value indexes this list when capture starts
    /// and ends, while the dropdown shows a substitute label for empty names.
    /// </summary>
    List<string> MicrofonosNombre;
    public AudioSource AudioSource;
    public bool Grabando;
    public float TiempoGrabado;
    public Slider TiempoGrabacion;

    public delegate void ToServer(string NombreCancion, AudioClip AudioClip, string NombreGrabacion);
    public event ToServer MandarCancion;

    public void Show(string NombreGrabacion)
    {
        gameObject.SetActive(true);
        this.NombreGrabacion.text = NombreGrabacion;
    }

    void Start()
    {
        MicrofonosNombre = new List<string>();
        List<string> Devices = new List<string>();
        int i = 0;
        foreach (string device in Microphone.devices)
        {
            Devices.Add(device == "" ? "Microphone " + i.ToString() : device);
            MicrofonosNombre.Add(device);
        }
        Microfonos.AddOptions(Devices);
        TiempoGrabacion.maxValue = TiempoGrabacionMaximo;
    }

    public void RecAudio()
    {
        if (GrabarAudio.isOn)
        {
            TiempoGrabacion.maxValue = TiempoGrabacionMaximo;
            TiempoGrabacion.interactable = false;
            Grabando = true;
            TiempoGrabado = 0;
            Microfonos.interactable = false;
            // Capture loops in a buffer of TiempoGrabacionMaximo seconds. Update stops it once the
            // elapsed time reaches the slider maximum set above.
            AudioSource.clip = Microphone.Start(MicrofonosNombre[Microfonos.value], true, TiempoGrabacionMaximo, Frecuencia);
        }
        else
        {
            Stop_Clip();
        }
    }

    static float[] ConvertByteArrayToFloat(byte[] bytes)
    {
        // Each float takes four bytes, so 8 bytes give two floats. Any other length throws.
        if (bytes.Length % 4 != 0)
            throw new System.ArgumentException();

        float[] floats = new float[bytes.Length / 4];

        for (int i = 0; i < floats.Length; i++)
            floats[i] = System.BitConverter.ToSingle(bytes, i * 4);

        return floats;
    }

    public void Cancel_Click()
    {
        AudioSource.clip = null;
        Hide();
    }

    public void Play_click()
    {
        string route = System.IO.Path.Combine(Application.persistentDataPath, "Sonido_1.wav");
        StartCoroutine(CargarYReproducir(route));
    }

    private System.Collections.IEnumerator CargarYReproducir(string route)
    {
        WWW www = new WWW("file://" + route);
        yield return www;
        AudioSource.clip = www.GetAudioClip();
        TiempoGrabacion.maxValue = AudioSource.clip.length;
        AudioSource.Play();
        TiempoGrabacion.value = 0;
    }

    public void Stop_Clip()
    {
        if (Grabando)
        {
            StopRec();
        }
        TiempoGrabacion.value = 0;
        TiempoGrabacion.interactable = true;
        AudioSource.Stop();
        AudioSource.clip.name = "Microfono";
        SavWavFast.Save("Sonido_1", AudioSource.clip);
    }

    public void Guardar_Click()
    {
        AudioSource.Stop();
        string route = System.IO.Path.Combine(Application.persistentDataPath, ("Sonido_1.wav"));
        // Subscribers receive the WAV path, the current clip and the name typed in the field.
        MandarCancion(route, AudioSource.clip, NombreGrabacion.text);
    }

    public void StopRec()
    {
        // Shrinks the slider to the recorded span, so later playback and dragging cover only
        // recorded audio.
        TiempoGrabacion.maxValue = TiempoGrabado;
        Grabando = false;
        GrabarAudio.isOn = false;
        Microfonos.interactable = true;
        Microphone.End(MicrofonosNombre[Microfonos.value]);
    }

    private void Update()
    {
        if (Grabando)
        {
            TiempoGrabado += Time.deltaTime;
            TiempoGrabacion.value = TiempoGrabado;
            if (TiempoGrabado >= TiempoGrabacion.maxValue)
            {
                Stop_Clip();
            }
            //(Aproximadamente)
            float KiloBytes = TiempoGrabado * Frecuencia * 16 * 0.125f;
            if (KiloBytes > 1024.0f * 1024.0f)
                Size.text = (KiloBytes / (1024.0f * 1024.0f)).ToString("0.00") + " MB";
            else
                Size.text = Size.text = (KiloBytes / 1024.0f).ToString("0.00") + " KB";
        }
        else
        {
            if (AudioSource.isPlaying)
            {
                // When not recording, the slider follows playback by adding frame time while the
                // clip plays.
                TiempoGrabacion.value += Time.deltaTime;
            }
        }
    }

    public void TiempoGrabacion_Drag()
    {
        // Maps the slider position to a clip time, scaled by pitch, and restarts playback from
        // there.
        AudioSource.time = TiempoGrabacion.value * AudioSource.pitch;
        AudioSource.Play();
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
