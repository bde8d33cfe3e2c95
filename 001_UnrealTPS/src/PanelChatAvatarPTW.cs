/*
 * Adds chat lines to a history and types them into the input field one character at a time, then
 * hides the panel five seconds after the last character.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PanelChatAvatarPTW : MonoBehaviour
{
    public TMP_InputField Chat;
    public string Historial = "";
    /// <summary>
    /// Index into Historial of the next character to type; it is never reset, so only text added
    /// since the last run is typed.
    /// </summary>
    public int CaracterActivo;
    bool EjecutandoAnimacion;
    public Coroutine AnimacionTextoCO;
    public Scrollbar Scrollbar;
    /// <summary>
    /// Stops any running animation and restarts it, so a new line continues typing from
    /// CaracterActivo.
    /// </summary>
    public void AddTexto( string Texto)
    {
        Historial += Texto + Environment.NewLine;
        if(AnimacionTextoCO!= null)
        {
            StopCoroutine(AnimacionTextoCO);
            EjecutandoAnimacion = false;
        }
        Show();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        AnimacionTextoCO = StartCoroutine(AnimacionTexto());
      
    }

    /// <summary>
    /// At 0.05 seconds per character, a 20-character line takes about one second before the
    /// five-second hide delay starts.
    /// </summary>
    IEnumerator AnimacionTexto()
    {
        if(EjecutandoAnimacion == false)
        {
            EjecutandoAnimacion = true;
            while (CaracterActivo < Historial.Length)
            {
                Chat.text += (Historial[CaracterActivo]);
                CaracterActivo++;
                Chat.verticalScrollbar.value = 0;               
                Chat.verticalScrollbar.value = 1;

                yield return new WaitForSeconds(0.05f);
                Chat.caretPosition = Chat.text.Length;
            }
            EjecutandoAnimacion = false;
            yield return new WaitForSeconds(5);
            Hide();
        }
        
        
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
