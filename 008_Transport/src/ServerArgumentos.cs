using System;
using PorralCore;
using UnityEngine;


#if false // second copy of RegionesMetaversos; RegionesMetaversos is built from 008_Transport/src/MeetusVerseData.cs
public enum RegionesMetaversos { Global, España }
#endif
#if false // second copy of TipoUsuario; TipoUsuario is built from 008_Transport/src/TipoUsuario.cs
public enum TipoUsuario { GuestUser, NormalUser, DeveloperUser, DeveloperCanario, DeveloperSIX, Agencia }
#endif
public static class ServerArgumentos
{
    public static bool Server = false;
    public static int SlotIndex = -1;
    public static long IDInstancia = -1;
    public static int PuertoBase = -1;
    public static float repeatRateStadicticas = 10f;
    public static bool CargarArgumentos(string[] args)
    {

        try
        {
            ShareLink.CargarArgumentos(args);
            for (int i = 0; i < args.Length; i++)
            {
                try
                {
                    if (args[i].IndexOf("-serversix") != -1)
                    {
                        Server = true;
                    }

                    if (args[i].IndexOf("-IDInstancia=") != -1)
                    {
                        IDInstancia = args[i].Split("=")[1].ToINT();
                    }

                    if (args[i].IndexOf("-SlotIndex=") != -1)
                    {
                        SlotIndex = args[i].Split("=")[1].ToINT();
                    }


                    if (args[i].IndexOf("-puertobase=") != -1)
                    {


                        PuertoBase = args[i].Split("=")[1].ToINT();

                    }

                    if (args[i].IndexOf("-repeatRateStadicticas") != -1)
                    {


                        repeatRateStadicticas = args[i].Split("=")[1].ToINT();

                    }

                }
                catch (Exception e)
                {
                    LogtoServer.Send("Error en Iteracion " + i + " de CargarArgumentos: " + e.Message + args.ToString(), TipoMensajeColaLOG.Error);
                }

            }
        }
        catch (Exception e)
        {
            LogtoServer.Send("Error en CargarArgumentos: " + e.Message + args.ToString(), TipoMensajeColaLOG.Error);
        }


        return Server;
    }

    public static ArgumentosSIXShareLink ShareLink = new ArgumentosSIXShareLink();
}

public class ArgumentosSIXShareLink
{
    public string RGBK = "SHARELINK_KEY_PLACEHOLDER";

    public string IDusuario = "";
    public string IDSix1 = "";
    public bool LoginasGuest = false;
    public bool CrearNuevaEscena = true;
    public bool CargarEscena = true;

    public OpcionesJuego OpcionesJuego = new OpcionesJuego();
    public bool ExistenArgumentos { get { return IDusuario != "" && IDSix1 != ""; } }
    public string Texto { get { return "C=" + ("" + IDusuario + "#" + IDSix1 + "#" + (LoginasGuest ? "1" : "0") + "#" + (CrearNuevaEscena ? "1" : "0") + "#" + (CargarEscena ? "1" : "0") + "#" + (OpcionesJuego.AutoRun ? "1" : "0") + "#" + (OpcionesJuego.CambiarJugador ? "1" : "0") + "#" + (OpcionesJuego.UsarArmas ? "1" : "0") + "#" + (OpcionesJuego.RomperObjetos ? "1" : "0") + "#" + (OpcionesJuego.MatarGente ? "1" : "0") + "#" + OpcionesJuego.Pegi.ToInt(0) + "#" + (OpcionesJuego.PaintBall ? "1" : "0") ).Encrypt(RGBK, 256); } }
    public string ShareLinkLite(string IDusuario, string IDSix1) { return "C=" + ("" + IDusuario + "#" + IDSix1).Encrypt(RGBK, 256); }

    /// <summary>
    /// Coge los datos de los argumentos
    /// </summary>
    public void CargarArgumentos() => CargarArgumentos(Environment.GetCommandLineArgs());
    
   /// <summary>
   /// Permite cargar un texto prehecho fuera del sistema de argumentos
   /// </summary>
    public bool CargarArgumentos(string ShareLink) { string[] x = {"C=" + ShareLink}; return CargarArgumentos(x); }

    public bool CargarArgumentos(string[] args)
    {
        try
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].IndexOf("C=") != -1)
                {
                    DebugPTW.Log(args[i]);
                    string PreSharelink = args[i].Replace("C=", "");
                    string[] Datos = PreSharelink.Decrypt(RGBK,256).Split('#');
                    IDusuario = Datos[0];
                    IDSix1 = Datos[1];
                    if (Datos.Length > 2)
                        LoginasGuest = (Datos[2] == "1" ? true : false);
                    if (Datos.Length > 3)
                        CrearNuevaEscena = (Datos[3] == "1" ? true : false);
                    if (Datos.Length > 4)
                        CargarEscena = (Datos[4] == "1" ? true : false);
                    if (Datos.Length > 5)
                        OpcionesJuego.AutoRun = (Datos[5] == "1" ? true : false);
                    if (Datos.Length > 6)
                        OpcionesJuego.CambiarJugador = (Datos[6] == "1" ? true : false);
                    if (Datos.Length > 7)
                        OpcionesJuego.UsarArmas = (Datos[7] == "1" ? true : false);
                    if (Datos.Length > 8)
                        OpcionesJuego.RomperObjetos = (Datos[8] == "1" ? true : false);
                    if (Datos.Length > 9)
                        OpcionesJuego.MatarGente = (Datos[9] == "1" ? true : false);
                    if (Datos.Length > 10)
                        OpcionesJuego.Pegi = (PegiType)Datos[10].ToInt(0);
                    if (Datos.Length > 11)
                        OpcionesJuego.PaintBall = (Datos[11] == "1" ? true : false);


                }
            }

            return true;
        }
        catch (Exception)
        {
            Clear();
            return false;
        }
    }

    public void Clear()
    {
        IDusuario = "";
        IDSix1 = "";
        LoginasGuest = false;
    }

    public void CargarPrueba()
    {
        IDusuario = "220204123306540";
        IDSix1 = "637847697676";
        LoginasGuest = true;
    }

    public void Dispose()
    {
        IDusuario = "";
        IDSix1 = "";
        CargarEscena = true;

        OpcionesJuego.CambiarJugador = true;
        OpcionesJuego.UsarArmas = true;
        OpcionesJuego.RomperObjetos = true;
        OpcionesJuego.MatarGente = true;
        OpcionesJuego.AutoRun = true;
        OpcionesJuego.Pegi = PegiType.Pegi7;
    }
}
