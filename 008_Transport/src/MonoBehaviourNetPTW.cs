/*
 * Base component for networked objects: it stores the network user id, registers itself with the
 * sync manager while enabled, raises MensajeSincronizacionRecibido for incoming sync messages, and
 * offers empty virtual update hooks split by server and client for subclasses to override.
 */
using System;
using UnityEngine;

public class MonoBehaviourNetPTW : MonoBehaviour
{
    public delegate void MensajeSincronizacionDelegado(MonoBehaviourNetPTW Mono, NetMensajeBase Mensaje);

    public Int64 IDusuario_IDRed;
    public event MensajeSincronizacionDelegado MensajeSincronizacionRecibido;

    public bool AsociadoEvento(TipoEventoMonoBehaviourNetPTW TipoEventoMonoBehaviourNetPTW)
    {
        // True only for the sync-message event type and only while a handler is subscribed.
        return (TipoEventoMonoBehaviourNetPTW == TipoEventoMonoBehaviourNetPTW.MensajeSincronizacionRecibido) && (MensajeSincronizacionRecibido != null);
    }

    public bool SoyYo
    {
        get
        {
            // True when no client exists, or when the client's user id equals this object's id.
            return (HelperNetWork.NetworkControllerPTW.Cliente == null) || (HelperNetWork.NetworkControllerPTW.Cliente.IDUsuario == IDusuario_IDRed);
        }
    }

    public bool IsServer
    {
        get
        {
            return HelperNetWork.IsServer;
        }
    }

    public virtual void Awake()
    {
    }

    public virtual void Init(Int64 IDusuario_IDred, Transform TransformadaaSerializar = null)
    {
        IDusuario_IDRed = IDusuario_IDred;
    }

    public virtual void Init(Int64 IDusuario_IDred)
    {
        IDusuario_IDRed = IDusuario_IDred;
    }

    /// <summary>
    /// Subclasses that override OnEnable or OnDisable must call the base method, or the object is
    /// never registered with or removed from the sync manager.
    /// </summary>
    public virtual void OnEnable()
    {
        RegistrarMono();
    }

    public void RegistrarMono()
    {
        HelperNetWork.NetworkSyncManagerPTW.ADD_MonoBehaviorNetPTW(this);
    }

    public virtual void OnDisable()
    {
        DesRegistrarMono();
    }

    public void DesRegistrarMono()
    {
        HelperNetWork.NetworkSyncManagerPTW.Remove_MonoBehaviorNetPTW(this);
    }

    public void MensajeSincronizacionRecibidoRaise(NetMensajeBase Mensaje)
    {
        MensajeSincronizacionRecibido?.Invoke(this, Mensaje);
    }

    public virtual void FixedUpdateServer()
    {
    }

    public virtual void FixedUpdateClient()
    {
    }

    public virtual void LateUpdateServer()
    {
    }

    public virtual void UpdateClient()
    {
    }

    public virtual void LateUpdateClient()
    {
    }

    public virtual void UpdateServer()
    {
    }
}
