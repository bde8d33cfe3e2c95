/*
 * View for a play-sound statement. Init fills a dropdown with the names from the editor's sound
 * bank and selects the clip stored in the data. Selected_click writes the chosen name back and
 * colours the dropdown by whether the clip was found. SoundOptionData is a dropdown option that
 * also carries a sound ID.
 */
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.Dropdown;

public class Sentencia_PlaySound_Controller: Sentencia_Controller
{
    public Sentencia_PlaySound_Data SentenciaData { get => (Sentencia_PlaySound_Data)SentenciaDataBase; set => SentenciaDataBase = value; }
    public LuaPTW_EditorController LuaEditor;
    public Dropdown Sonidos;
    private void Awake()
    {        
        SentenciaDataBase.TipoSentencia = TipoSentencia.PlaySound;
    }
    void Start()
    {
    }
    public override void Init(BloqueLUA_Controller BloqueLUA_Controller)
    {
        base.Init(BloqueLUA_Controller);
        //Cargar los sonidos
        Sonidos.ClearOptions();
        
        var audioClips= LuaEditor.DameBancoSonidos();
        for (int i = 0; i < audioClips.Count; i++)
        {
            var AudioClip = audioClips[i];
            SoundOptionData newProyect = new SoundOptionData();
            newProyect.text = AudioClip.name;
            Sonidos.options.Add(newProyect);
        }

        //veamos si tiene algun sonido asignado
        if (SentenciaData.AudioClipName != "")
        {
            int index = Sonidos.options.FindIndex(e => e.text == SentenciaData.AudioClipName);
            if (index == -1)
            {
                index = 0;
            }
            Sonidos.value = index;
            Sonidos.captionText.text = audioClips[index].name;
            Selected_click();
        }
        else //Si no tenia asignado ningun sonido
        {
            // With no stored name: a sound recorded as missing is shown as an error with its old
            // name and is not selected; otherwise the first clip is selected and saved. An empty
            // bank shows an error caption.
            if (audioClips.Count>0)
            {
                if (SentenciaData.SonidoNoencontrado)
                {
                    Sonidos.value = 0;
                    Sonidos.captionText.text = helperPTW.Traducir("Sonido no Encontrado:") + SentenciaData.NombreSonidoNoencontrado;
                    Sonidos.targetGraphic.color = ColorError;
                }
                else
                {
                    Sonidos.value = 0;
                    Sonidos.captionText.text = audioClips[0].name;
                    Sonidos.targetGraphic.color = ColorNomal;
                    Selected_click();
                }
            }
            else
            {
                Sonidos.value = 0;
                Sonidos.captionText.text = helperPTW.Traducir("No se han encontrado sonidos");
                Sonidos.targetGraphic.color = ColorError;
            }
        }
    }

    /// <summary>
    /// Assigning AudioClipName looks the clip up again, so SonidoNoencontrado reflects this
    /// selection by the time the colour is chosen.
    /// </summary>
    public void Selected_click()
    {
        SentenciaData.AudioClipName = Sonidos.options[Sonidos.value].text;
        if (SentenciaData.SonidoNoencontrado)
        {
            Sonidos.targetGraphic.color = ColorError;
        }
        else
        {
            Sonidos.targetGraphic.color = ColorNomal;
        }        
    }

    // Update is called once per frame
    void Update()
    {

    }

}

public class SoundOptionData:OptionData
{
    public long IDsound;
}
