/*
 * Loads a file from a URL through HttpwebrequestPTW and polls it each frame. cargarfichero starts
 * the request and enables the component so Update runs. When the request finishes, Update copies
 * its text into contenido and marks the state Cargado. Reading Estado as Cargado returns that
 * result once, then resets the state to Esperando and disables the component.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


using System.Text;

public class ficheroPTW : MonoBehaviour
{
    /// <summary>
    /// Guardado is given the value 2, the same as Cargado, so the two compare equal.
    /// </summary>
    public enum EstadodeCarga { Esperando, Cargando, Cargado, Guardado = 2 };

   
    public  string Nombre;
    public   string url;
    public string Autor = "";
    public  string contenido = "";
    string p;
    EstadodeCarga EstadoInt;
    HttpwebrequestPTW web;
    
    public void cargarfichero(string fichero)
    {
        
        url = fichero;
        Estado = EstadodeCarga.Cargando;
        this.enabled = true;
        // Any earlier request is disposed before the new one replaces it.
        if (web != null)
        {
            web.Dispose();
        }
        web = new HttpwebrequestPTW(fichero);
        web.Execute();
    }




    /// <summary>
    /// Encodes the UTF-8 bytes as Base64, so "ab" becomes "YWI=".
    /// </summary>
    public string Encode64(string cadena)
    {
        var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(cadena);
        return System.Convert.ToBase64String(plainTextBytes);
    }


  


    public void Update()
    {
        // This read goes through the Estado getter, so a Cargado state is consumed here on the
        // next frame. The finished request then sets Cargado again, and the now-disabled component
        // stops polling.
        if (Estado == EstadodeCarga.Esperando)
        {
            return;
        }
        if (web != null && web.Finalizado())
        {
            contenido = web.text;
            Estado = EstadodeCarga.Cargado;
            
        };
    }


    /// <summary>
    /// Any failure, including a call before any request exists, is swallowed, and tex keeps its old
    /// value.
    /// </summary>
    public void CargarDatosenTexture(ref Texture2D tex)
    {
        try
        {
            tex = web.LoadImageIntoTexture();
        }
        catch (System.Exception)
        {

          
        }

    }

   public EstadodeCarga Estado
    {
        get
        {
            if (EstadoInt == EstadodeCarga.Cargado)
            {
                var estado = EstadoInt;
                EstadoInt = EstadodeCarga.Esperando;
                this.enabled = false;
                return estado;
            } else
            {
               return  EstadoInt; 
            }
        }
        set => EstadoInt = value;
    }
}
