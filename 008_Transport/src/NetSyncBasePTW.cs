/*
 * Base component for objects kept in sync over the network; derived classes override Bytes,
 * Serialize, Deserialize, FromData and the UpdatePTW hooks. Init sets the hash name, which derives
 * the 64-bit IDRed, marks the component created and registers it with the shared sync manager.
 * OnEnable registers again and OnDisable unregisters, but registration is skipped until Init has
 * run.
 */
using PorralCore;
using Unity.Collections;
using UnityEngine;

public class NetSyncBasePTW : MonoBehaviour
{
    public bool IsCreated = false;

    public NetStadisticsPTW Estadisticas = new NetStadisticsPTW();
   
    public long IDRed;

    public long BytesProcesados
    {
        get
        {
            return Estadisticas.BytesProcesadosCiclo;
        }
        set
        {
            // A nonzero value adds to the cycle total and records that last amount, while zero
            // resets both; for example, setting 10 then 5 makes the getter return 15, with
            // Ciclo.BytesProcesados at 5.
            if (value != 0)
            {
                Estadisticas.BytesProcesadosCiclo += value;
                Estadisticas.Ciclo.BytesProcesados = value;
            }
            else
            {
                Estadisticas.BytesProcesadosCiclo = 0;
                Estadisticas.Ciclo.BytesProcesados = 0;
            }
            
           
        }
    }

    public TipoNetSyncBase TipoSyncBase;

    //Datagrama para comunicacion
    public TipoDatagrama TipoDatagrama = TipoDatagrama.Sync;

    public virtual bool Dirty { get => _dirty; set => _dirty = value; }
    private bool _dirty = true;

    public virtual byte[] Bytes
    {
        get
        {


            // The base getter only logs and yields null, so each synced type must override Bytes.
            HelperNetWork.LogError("No se puede addjuntar directamente un NetSyncBase a un gameobject: " + gameObject.name, CanalComunicacion.Canal200);
            return null;


        }
    }


    public virtual NativeArray<byte> NativeBytes { get => new NativeArray<byte>(0, Allocator.Temp); set { } }

    public uint IDCliente;


    private string _nameforhash;
    public string NameForHash
    {
        get
        {
            return _nameforhash;
        }
        private set
        {
            _nameforhash = value;
            // Joining the full object path with the name lets equal names on different objects get
            // different ids; IDRed is computed only here, so later moves or renames keep the old
            // id.
            string key = gameObject.PathCompleto() + "_" + _nameforhash;
            IDRed = StringExtensions.DameHash64(key);
        }
    }

    /// <summary>
    /// Only the server updates this element, and only for the Actualizable type.
    /// </summary>
    public bool Actualizable => TipoSyncBase == TipoNetSyncBase.Actualizable && IsServer;

    public bool IsServer => HelperNetWork.IsServer;

    public virtual void Awake()
    {
        
    }


    public virtual void Init(string NameForHash)
    {
        this.NameForHash = NameForHash;

        IsCreated = true;

        AddtoNetworkSyncManagerPTW();
    }

    public virtual void FromData(NetMensajeBase data)
    {
        
    }
    
    public virtual void OnEnable()
    {
        AddtoNetworkSyncManagerPTW();
    }

    public void AddtoNetworkSyncManagerPTW()
    {
        // Before Init, enabling does nothing, because IsCreated is still false.
        if(IsCreated && HelperNetWork.NetworkSyncManagerPTW!=null)
        {
            HelperNetWork.NetworkSyncManagerPTW.AddElement(this);
        }
    }

    public void RemoveofNetworkSyncManagerPTW()
    {
        if (HelperNetWork.NetworkSyncManagerPTW != null)
        {
            HelperNetWork.NetworkSyncManagerPTW.RemoveElement(this);
        }
    }
   
    public virtual void OnDestroy()
    {
   
    }
    public virtual void OnDisable()
    {
        RemoveofNetworkSyncManagerPTW();
    }

   

    public virtual byte[] Serialize()
    {
        return null;
    }
    public virtual void Deserialize(byte[] bytes)
    {

    }

    public virtual void UpdatePTW()
    {

    }

    public virtual void LateUpdatePTW()
    {

    }
}
