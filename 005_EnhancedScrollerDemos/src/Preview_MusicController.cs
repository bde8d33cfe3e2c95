/*
 * Audio preview window. ProcesarClip loads a clip into the AudioSource, plays it from zero, and
 * sizes the seek slider to the clip length. It also routes the rhythm visualizer's camera into the
 * equalizer image. Update moves the slider and time label to the playback position each frame, and
 * Cursor_Drag seeks the other way. TaparTodo and the ConectandoServidor dialog cover the screen
 * while processing or sending.
 */
using PorralCore;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Preview_MusicController : MonoBehaviour
{
    public Text Info;
    public Text TiempoCursor;
    public RhythmVisualizatorController RhythmVisualizator;
    public GameObject TaparTodo;
    public TrackPTW Track;
    public RawImage ScreenEcualizador;
    public AudioSource AudioSource;
    public Slider Cursor;
    [SerializeField] FilePicker_UI FilePicker;
    [SerializeField] private ConectandoServidorController ConectandoServidor;
    public GameObject Button_Select;
    string Archivo;
    /// <summary>
    /// Reads and writes the progress slider inside the ConectandoServidor dialog; no separate value
    /// is kept here.
    /// </summary>
    public float ProgresoValue { get { 
            return ConectandoServidor.Progreso.value; } 
        set {
            ConectandoServidor.Progreso.value = value; }
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Close()
    {
        Hide();
    }

    // Update is called once per frame
   void Update()
    {
        Cursor.value = AudioSource.time;
        TiempoCursor.text = helperPTW.Segundos2Tiempo(Cursor.value);
    }

    internal void Hide()
    {
        this.RhythmVisualizator.Hide();
        ConectandoServidor.Hide();
        TaparTodo.SetActive(false);
        gameObject.SetActive(false);
    }

 
    public void Select_Click()
    {
        TaparTodo.SetActive(true);
        ConectandoServidor.Show("Conectando al Servidor", "",false, true);
        FilePicker.Select(Archivo);
    }

    public void Show(bool TaparTodo0)
    {
        if(TaparTodo0)
        {    
            TaparTodo.SetActive(true);
            ConectandoServidor.Show("Procesando...", "", false, false);
        }
        gameObject.SetActive(true);
        gameObject.ZOrder(0);
    }


    public IEnumerator ProcesarClip(AudioClip Cancion, string Archivo)
    {
        this.Archivo = Archivo;
        // An empty file name hides the select button, so that clip can only be previewed.
        Button_Select.SetActive(Archivo!="");
        yield return new WaitForEndOfFrame();
        Cursor.minValue = 0;
        Cursor.maxValue = Cancion.length;
        TaparTodo.SetActive(false);
        AudioSource.clip = Cancion;
        AudioSource.time = 0;
        AudioSource.Play();
        RhythmVisualizator.Show(ScreenEcualizador.GetComponent<RectTransform>().rect, Cancion, AudioSource);
        Info.text = Cancion.name + " :: " + helperPTW.Segundos2Tiempo(Cancion.length);
        // Read after Show, which creates the camera's render texture the first time.
        ScreenEcualizador.texture = RhythmVisualizator.Camara.targetTexture;
    }


    public void Cursor_Drag()
    {
        AudioSource.time = Cursor.value;
        // Seeking to the very end does not restart playback; any earlier position resumes it if it
        // had stopped.
        if(Cursor.value<Cursor.maxValue)
        {
            if (!AudioSource.isPlaying)
            {
                AudioSource.Play();
            }
        }
        
    }

    internal void MandadoOK()
    {
        Hide();
    }

    internal void MandadoERROR(string error)
    {
        // The error box's button sends AceptarErrorSend_MSG back here, which closes the whole
        // preview.
        ConectandoServidor.ShowMsg("Error: "+ error, helperPTW.Traducir("Aceptar"),this.gameObject, "AceptarErrorSend_MSG", false);
    }

    public void AceptarErrorSend_MSG()
    {
        ConectandoServidor.Hide();
        Close();
    }



}
