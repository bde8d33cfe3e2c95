/*
 * Holds one channel object per value of CanalComunicacion, built either as client channels or as
 * server channels. It re-raises every channel's events through its own events, so listeners
 * subscribe once for all channels. Channels are created by CrearCanales, which SetPort and
 * SetPortAndIP call before giving each channel consecutive ports. The owner drives the channels
 * through PreUpdatePTW and LateUpdatePTW, which fan out in list order. It reads and resets the
 * combined dirty state through ConexionDatosDirty and ClearDirtys.
 */
using Unity.Networking.Transport.Error;
using UnityEngine;
using System.Collections.Generic;
namespace Unity.Networking.Transport
{


    [System.Serializable]
    public class Canales
    {
        public delegate void MensajeString(CanalBase Canal,string mensaje);
        public event MensajeString ErrorPuerto;

        public delegate void MensajeStringErrorSend(CanalBase Canal , string mensaje, StatusCode StatusCode);
        public event MensajeStringErrorSend ErrorSend;

        public delegate void Conexiondata( CanalBase  Canal ,NetworkConnectionPTW c);
        public event Conexiondata ConexionAceptada;
        public delegate void ConexiondataCerrada(CanalBase Canal ,NetworkConnectionPTW c, DisconnectReason DisconnectReason);
        public event ConexiondataCerrada ConexionCerrada;

        public event MensajeString PuertoEscuchando;

        public delegate void AudiosRecibidosDelegate(NetworkConnectionPTW c);
        public event AudiosRecibidosDelegate AudioRecibido;

        /// <summary>
        /// True once something has subscribed to ConexionAceptada; the other events are not
        /// checked.
        /// </summary>
        public bool AsociadosEventos => ConexionAceptada!=null;
        public Canales()
        {
        }

        private List<CanalComunicacion> _tiposCanales;
        /// <summary>
        /// The enum values are read once and cached. Enum.GetValues returns them sorted by value,
        /// which fixes the channel order.
        /// </summary>
        private List<CanalComunicacion> TiposCanales {
            get {
                if (_tiposCanales == null)
                    _tiposCanales = GetEnumList<CanalComunicacion>();
                return _tiposCanales;


            }
        }
        private static List<T> GetEnumList<T>()
        {
            return new List<T>((T[])System.Enum.GetValues(typeof(T)));
        }

        /// <summary>El primer canal, el que maneja las conexiones (su cierre es el timeout con el servidor).</summary>
        public const CanalComunicacion ConexionCanalHandShake = CanalComunicacion.CanalSincAvatar;

        [SerializeField] private List<CanalBase> CanalesActivos = new List<CanalBase>();
        /// <summary>
        /// Rebuilds only when the channel count differs from the number of enum values. Repeated
        /// calls therefore do nothing, and a later call with the other role keeps the existing
        /// channels.
        /// </summary>
        public void CrearCanales(bool SoyCliente)
        {
            var t =TiposCanales.Count;
            if (CanalesActivos.Count != t)
                {
                CanalesActivos.Clear();
                 
                for (int i = 0; i < t; i++)
                {
                    // Both roles forward the same five events to this object's handlers. Server
                    // channels additionally forward PuertoEscuchando.
                    if (SoyCliente)
                    {
                        var C = new CanalCliente(TiposCanales[i]);
                        C.AudioRecibido += Canal_AudioRecibido;
                        C.ConexionAceptada += Canal_ConexionAceptada;
                        C.ConexionCerrada += Canal_ConexionCerrada;
                        C.ErrorPuerto += Canal_ErrorPuerto;
                        C.ErrorSend += Canal_ErrorSend;
                        CanalesActivos.Add(C);
                    }
                    else
                    {
                        var C = new Canalservidor(TiposCanales[i]);
                        C.AudioRecibido += Canal_AudioRecibido;
                        C.ConexionAceptada += Canal_ConexionAceptada;
                        C.ConexionCerrada += Canal_ConexionCerrada;
                        C.ErrorPuerto += Canal_ErrorPuerto;
                        C.ErrorSend += Canal_ErrorSend;
                        C.PuertoEscuchando += Canal_PuertoEscuchando;
                        CanalesActivos.Add(C);
                    }
                }
            }
        }

        /// <summary>
        /// These handlers re-raise each channel event with unchanged arguments. The
        /// null-conditional invoke makes an event with no subscribers a no-op.
        /// </summary>
        private void Canal_PuertoEscuchando(CanalBase Canal,string mensaje )
        {
            PuertoEscuchando?.Invoke(Canal, mensaje);
        }

        private void Canal_ConexionCerrada(CanalBase Canal, NetworkConnectionPTW c, DisconnectReason DisconnectReason)
        {
            ConexionCerrada?.Invoke(Canal, c, DisconnectReason);
        }

        private void Canal_ConexionAceptada(CanalBase Canal, NetworkConnectionPTW c)
        {
            ConexionAceptada?.Invoke(Canal,c);
        }

        private void Canal_AudioRecibido(NetworkConnectionPTW c)
        {
            AudioRecibido?.Invoke(c);
        }

        private void Canal_ErrorSend(CanalBase Canal, string mensaje, StatusCode StatusCode)
        {
            ErrorSend?.Invoke(Canal, mensaje, StatusCode);
        }

        private void Canal_ErrorPuerto(CanalBase Canal, string mensaje)
        {
            ErrorPuerto?.Invoke(Canal,mensaje);
        }

        public int Count => CanalesActivos.Count;
        /// <summary>
        /// True if any channel has flagged a connection change since the last ClearDirtys.
        /// </summary>
        public bool ConexionDatosDirty {
            get {
                var t = Count;
                for (int i=0; i < t; i++)
                {
                    if (CanalesActivos[i].ConexionesDirty)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Uses the enum value directly as the list position, which matches creation order when the
        /// values run 0, 1, 2 and so on. An out-of-range value, such as one used before
        /// CrearCanales, is logged and yields null.
        /// </summary>
        public CanalBase this[CanalComunicacion i]
        {
            get
            {
                try
                {
                    return CanalesActivos[(int)i];
                }
                catch (System.Exception)
                {
                    HelperNetWork.LogError("Canal de Comunicación no creado!!!" + i,i);
                    return null;
                }
            }
            set => CanalesActivos[(int)i] = value;
        }

        /// <summary>
        /// Positional access with no guard, so an invalid index throws from the list.
        /// </summary>
        public CanalBase this[int i]
        {
            get => CanalesActivos[i];
            set => CanalesActivos[i] = value;
        }

        /// <summary>
        /// Channel i gets port + i. For example, a base of 9000 gives 9000, 9001 and 9002 to the
        /// first three channels.
        /// </summary>
        internal void SetPort(int port, bool Soycliente)
        {
            CrearCanales(Soycliente);
            var t = Count;
            for (int i = 0; i < t; i++)
                CanalesActivos[i].Port = port + i;
        }

        /// <summary>
        /// Uses the same port layout as SetPort, and every channel gets the same IP.
        /// </summary>
        internal void SetPortAndIP(int port, string IP, bool SoyCliente)
        {
            CrearCanales(SoyCliente);
            var t = Count;
            for (int i = 0; i < t; i++)
            {
                CanalesActivos[i].Port = port + i;
                CanalesActivos[i].IP = IP;
            }
        }

        internal void ClearDirtys()
        {
            var t = CanalesActivos.Count;
            for (int i = 0; i < t;i++)
                CanalesActivos[i].ConexionesDirty = false;
        }

        /// <summary>
        /// Disposes a single channel but keeps it in the list, so positions stay aligned with the
        /// enum values.
        /// </summary>
        internal void Dispose(CanalComunicacion Canal)
        {
            CanalesActivos[(int)Canal].Dispose();
        }

        internal void PreUpdatePTW()
        {
            var t = CanalesActivos.Count;
            for (int i = 0; i < t;i++)
                CanalesActivos[i].PreUpdatePTW();
        }

        internal void LateUpdatePTW()
        {
            var t = CanalesActivos.Count;
            for (int i = 0; i < t;i++)
                CanalesActivos[i].LateUpdatePTW();
        }
    }


}
