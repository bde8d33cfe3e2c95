/*
 * Moves MensajeColaBase messages between processes over local private MSMQ queues: one shared
 * queue toward the server, one toward the web application and one per instance index. Senders wrap
 * a message's type, XML, slot and local time in a MensajeCola body. The server and web getters
 * drain their queue and rebuild typed messages by switching on that type. Queue objects are
 * created on first use, along with the queue itself if it is missing, and are cached in static
 * fields. Server messages come back in a fresh list on each call, while web messages build up in a
 * shared static list until they are removed.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using System.Messaging;


public class MensajesMSQM
{
    /// <summary>
    /// Cache of per-instance queue objects, looked up by path in DameColaInstancia.
    /// </summary>
    public static List<MessageQueue> ColasInstancias = new List<MessageQueue>();
    static MessageQueue _ColaMensajesServidor;
    /// <summary>
    /// Shared list that MensajesPendientesWeb appends to and returns; entries stay in it until a
    /// Remove call takes them out.
    /// </summary>
    static List<MensajeColaBase> _MensajesPendientesWEB = new List<MensajeColaBase>();
    static MessageQueue _ColaMensajesWEB;

    /// <summary>
    /// MSMQ paths where "." means the local computer and Private$ means a private queue.
    /// PathParcialInstancias gets the instance index appended.
    /// </summary>
    public static string PathMeetUsVerseInstancias = ".\\Private$\\MeetusVerseInstancias";
    public static string PathMeetUsVerseWEB = ".\\Private$\\MeetusVerseWEB";
    public static string PathParcialInstancias = ".\\Private$\\MeetusVerseInstancia_";
  

  
   
    /// <summary>
    /// Removes pending TomaInstanciaMetaverso messages for IDInstancia, or all of them when
    /// IDInstancia is -1. Reading MensajesPendientesWeb first drains the web queue into the shared
    /// list, and that same list is iterated here. Because the list shrinks on each removal, i is
    /// stepped back so the next entry is not skipped. Returns whether any message was removed; on
    /// an exception, Error holds its message and the result is false.
    /// </summary>
    public static bool MensajesPendietnesWeb_Remove(long IDInstancia, out string Error)
    {
        try
        {
            bool Encontrado = false;
            Error = "";
            List<MensajeColaBase> mensajeColaBases = MensajesPendientesWeb;
            for (int i = 0; i < mensajeColaBases.Count; i++)
            {
                if (mensajeColaBases[i].Tipo == TipoMensajesCola.TomaInstanciaMetaverso)
                {
                    MensajeCola_TomaInstanciaMetaverso MensajeInstancia = (MensajeCola_TomaInstanciaMetaverso)mensajeColaBases[i];
                    if (IDInstancia == -1 || MensajeInstancia.MetaversoInstanciaData.MetaversoInstanciaData.IDInstancia == IDInstancia)
                    {
                        MensajesPendientesWeb_Remove(mensajeColaBases[i]);
                        Encontrado = true;
                        i--;
                    }
                }

            }
            return Encontrado;
        }
        catch (Exception e)
        {
            Error = e.Message;
            return false;
        }
    }

   

    internal static void MensajesPendientesWeb_Remove(MensajeColaBase mensajeColaBase)
    {
        _MensajesPendientesWEB.Remove(mensajeColaBase);
    }

    public static MessageQueue ColaMensajesServidor
    {
        get
        {
            // Created once: the queue is made if absent, then the XmlMessageFormatter is given the
            // MensajeCola and object types so that Body can be deserialized into a MensajeCola on
            // receive.
            if (_ColaMensajesServidor == null)
            {
                string path = PathMeetUsVerseInstancias;

                if (!MessageQueue.Exists(path))
                {
                    MessageQueue.Create(path);
                }
                _ColaMensajesServidor = new MessageQueue(path);
                MensajeCola MENS = new MensajeCola();
                object Objeto = new object();
                Type[] objectTypes = new Type[2]
                {MENS.GetType(),
                                Objeto.GetType()
                };

                _ColaMensajesServidor.Formatter = new XmlMessageFormatter(objectTypes);
            }

            return _ColaMensajesServidor;
        }        
    }

    public static MessageQueue ColaMensajesWEB
    {
        get
        {
            if (_ColaMensajesWEB == null)
            {
                string path = PathMeetUsVerseWEB;

                if (!MessageQueue.Exists(path))
                {
                    MessageQueue.Create(path);
                }
                _ColaMensajesWEB = new MessageQueue(path);
                MensajeCola MENS = new MensajeCola();
                object Objeto = new object();
                Type[] objectTypes = new Type[2]
                {MENS.GetType(),
                                Objeto.GetType()
                };

                _ColaMensajesWEB.Formatter = new XmlMessageFormatter(objectTypes);
            }

            return _ColaMensajesWEB;
        }
    }

    public static List<MensajeColaBase> MensajesPendientesServidor
    {
        get
        {
            List<MensajeColaBase> Mensajesdevueltos = new List<MensajeColaBase>();
            // Takes a count with GetAllMessages, which leaves the messages in the queue, then
            // removes exactly that many with Receive, which waits if the queue is empty.
            int NM = ColaMensajesServidor.GetAllMessages().Length;
            for (int i = 0; i < NM; i++)
            {
                Message mensaje = ColaMensajesServidor.Receive();
                // Receive has already taken the message off the queue, so one that fails to cast
                // or parse is dropped and the loop moves on. A type with no matching case is
                // dropped as well.
                try
                {


                    MensajeCola MensajeServidor = (MensajeCola)mensaje.Body;

                    AddtoFileLog(MensajeServidor);
                    switch (MensajeServidor.Tipo)
                    {

                        case TipoMensajesCola.GoogBayServer:

                            MensajeCola_GoodBayServer MCGBS = new MensajeCola_GoodBayServer(MensajeServidor.SlotIndex, MensajeServidor.Tipo);
                            MCGBS.FromXML(MensajeServidor.XML);
                            Mensajesdevueltos.Add(MCGBS);
                            break;

                        case TipoMensajesCola.HelloServer:
                            MensajeCola_HelloServer MCHS = new MensajeCola_HelloServer(MensajeServidor.SlotIndex, MensajeServidor.Tipo);
                            MCHS.FromXML(MensajeServidor.XML);
                            Mensajesdevueltos.Add(MCHS);
                            break;



                        case TipoMensajesCola.Six3dServerInformacion:
                            MensajeCola_SIX3DServerInformacion MCSIS = new MensajeCola_SIX3DServerInformacion(MensajeServidor.SlotIndex, MensajeServidor.Tipo);
                            MCSIS.FromXML(MensajeServidor.XML);
                            Mensajesdevueltos.Add(MCSIS);
                            break;


                        case TipoMensajesCola.DameInstanciaMetaverso:
                            MensajeCola_DameInstanciaMetaverso MD = new MensajeCola_DameInstanciaMetaverso(MensajeServidor.SlotIndex, MensajeServidor.Tipo);
                            MD.FromXML(MensajeServidor.XML);
                            Mensajesdevueltos.Add(MD);
                            break;

                        case TipoMensajesCola.Log:
                            MensajeCola_Log ML = new MensajeCola_Log(MensajeServidor.SlotIndex, MensajeServidor.Tipo);
                            ML.FromXML(MensajeServidor.XML);
                            Mensajesdevueltos.Add(ML);
                            break;
                        case TipoMensajesCola.DatosInstancia_To_Server:
                            MensajeCola_DatosInstancia_To_Server MCDIS = new MensajeCola_DatosInstancia_To_Server(MensajeServidor.SlotIndex, MensajeServidor.Tipo);
                            MCDIS.FromXML(MensajeServidor.XML);
                            Mensajesdevueltos.Add(MCDIS);
                            break;
                    }
                }
                catch (Exception) { }
                
            }
            return Mensajesdevueltos;
        }
    }

    public static List<MensajeColaBase> MensajesPendientesWeb
    {
        get
        {
            // Not a copy: new messages are added to the static pending list itself, so each call
            // returns everything that has not yet been removed.
            List<MensajeColaBase> Mensajesdevueltos = _MensajesPendientesWEB;
            int NM = ColaMensajesWEB.GetAllMessages().Length;
            for (int i = 0; i < NM; i++)
            {
                Message mensaje = ColaMensajesWEB.Receive();
                try
                {
                    MensajeCola MensajeDEserializado = (MensajeCola)mensaje.Body;
                
                    switch (MensajeDEserializado.Tipo)
                    {
                        case TipoMensajesCola.Six3dServerInformacion:
                            MensajeCola_SIX3DServerInformacion MCSIS = new MensajeCola_SIX3DServerInformacion(MensajeDEserializado.SlotIndex, MensajeDEserializado.Tipo);
                            MCSIS.FromXML(MensajeDEserializado.XML);
                            Mensajesdevueltos.Add(MCSIS);
                            break;
                        case TipoMensajesCola.TomaInstanciaMetaverso:

                            MensajeCola_TomaInstanciaMetaverso MCTIM = new MensajeCola_TomaInstanciaMetaverso(MensajeDEserializado.SlotIndex, MensajeDEserializado.Tipo);
                            MCTIM.FromXML(MensajeDEserializado.XML);
                            Mensajesdevueltos.Add(MCTIM);
                            break;
                        case TipoMensajesCola.Log:
                            MensajeCola_Log ML = new MensajeCola_Log(MensajeDEserializado.SlotIndex, MensajeDEserializado.Tipo);
                            ML.FromXML(MensajeDEserializado.XML);
                            Mensajesdevueltos.Add(ML);
                            break;
                        case TipoMensajesCola.DatosInstancia_To_Server:
                            MensajeCola_DatosInstancia_To_Server MCDIS = new MensajeCola_DatosInstancia_To_Server(MensajeDEserializado.SlotIndex, MensajeDEserializado.Tipo);
                            MCDIS.FromXML(MensajeDEserializado.XML);
                            Mensajesdevueltos.Add(MCDIS);
                            break;
                    }
                }
                catch (Exception) { }
          
            }
            return Mensajesdevueltos;
        }
    }
    public static string LogFile(int SlotIndex)
    {
        return "";
    }
    static void AddtoFileLog(MensajeCola mensajeBase)
    {

    }
    public static void CrearFicheroLogs(int SlotIndex)
    {

    }
    /// <summary>
    /// Builds the path from the index, so index 3 gives PathParcialInstancias plus "3", and reuses
    /// a cached queue with that Path. Otherwise it creates the queue if needed and caches the new
    /// object.
    /// </summary>
    public static MessageQueue DameColaInstancia(int index)
    {
        string Path = PathParcialInstancias + index.ToString();
        MessageQueue result = ColasInstancias.Find(q => q.Path == Path);
        if (result == null)
        {
            if (!MessageQueue.Exists(Path))
            {
                MessageQueue.Create(Path);
            }
            result = new MessageQueue(Path);
            ColasInstancias.Add(result);                                   
            return result;
        }
        return result;
    }

    /// <summary>
    /// Wraps the message so the receiving formatter sees a MensajeCola: its Tipo drives the
    /// receiver's switch, and its XML is passed to that type's FromXML. SlotIndex comes from the
    /// argument, and Time is local time.
    /// </summary>
    public static void SendMensajeServidor(MensajeColaBase MensajeParaServidor, int SlotIndex)
    {
        Message MENSAJE = new Message();
       
        MensajeCola TMP2 = new MensajeCola();
        TMP2.Tipo = MensajeParaServidor.Tipo;
        TMP2.XML = MensajeParaServidor.ToXML().ToString();
        TMP2.SlotIndex = SlotIndex;
        TMP2.Time = DateTime.Now;
        MENSAJE.Body = TMP2;
        ColaMensajesServidor.Send(MENSAJE);
    }
    /// <summary>
    /// Unlike the other senders, the body here is the message object itself rather than a
    /// MensajeCola wrapper, and no formatter is set on the instance queue.
    /// </summary>
    public static void SendMensajeInstancia(int Index_Instancia , MensajeColaBase MensajeParaLaInstancia)
    {
        MessageQueue ColaInstancia = DameColaInstancia(Index_Instancia);


        Message MENSAJE = new Message();
        MENSAJE.Body = MensajeParaLaInstancia;
        ColaInstancia.Send(MENSAJE);
    }

    /// <summary>
    /// Uses the same wrapping as SendMensajeServidor, but sends to the web queue that
    /// MensajesPendientesWeb drains.
    /// </summary>
    public static void SendMensajetoWEB(MensajeColaBase MensajeParaAplicacionWEB, int SlotIndex)
    {
        Message MENSAJE = new Message();

        MensajeCola TMP2 = new MensajeCola();
        TMP2.Tipo = MensajeParaAplicacionWEB.Tipo;
        TMP2.XML = MensajeParaAplicacionWEB.ToXML().ToString();
        TMP2.SlotIndex = SlotIndex;
        TMP2.Time = DateTime.Now;
        MENSAJE.Body = TMP2;
        ColaMensajesWEB.Send(MENSAJE);
    }


}
