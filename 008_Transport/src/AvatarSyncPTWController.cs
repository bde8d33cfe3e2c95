/*
 * Keeps one avatar in step over the network and plays its voice. For the local avatar (SoyYo),
 * UpdateClient samples the transform each tick and compares TPCMotorBytes with the last copy sent,
 * which decides what goes into BytesTransformadasSerializar for the sync message. Remote avatars
 * register with the network controller, feed audio datagrams to their AudioStreamReaderPTW and
 * take bone rotations through TransformadasFromBytes. Awake creates the audio reader and listener
 * that InitAvatar and RegistrarAvatar then use. Disabling a remote avatar unregisters it and
 * disposes its reader, and OnEnable registers again only once InitAvatar has run.
 */
using Knife.Portal;
using PorralCore;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class AvatarSyncPTWController : MonoBehaviourNetPTW, IPortalTransient
{
    public delegate void MensajeReenviableRecibidoDelegate(NetMensajeBase Mensaje, DatagramaPTW DatagramaContenedor, CanalBase Canal);
    public delegate void sinargumentosDelegado();
    public delegate void intdelegado(int layer);

    public AudioStreamReaderPTW AudioReader;
    public bool ShowAudioSpheres;
    public AudioSource AudioSource;
    public bool AvatarParado;


    /// <summary>
    /// The list order fixes the byte layout used by TransformadasToBytes and
    /// TransformadasFromBytes, so sender and receiver must build the same bones in the same order.
    /// </summary>
    public List<HumanbodySync> TransformadasAvatar = new List<HumanbodySync>();

    public TransformNetSyncPTW_Data T;
    public AudioListener Oidos;

    /// <summary>
    /// LP and LR hold the local position and Euler angles sampled on the previous UpdateClient, and
    /// BytesTransformadaEntera sends them.
    /// </summary>
    private Vector3 LP;
    private Vector3 LR;
    private Vector3 LS;


    /// <summary>
    /// Counts down the unchanged ticks that are still reported as dirty after the last change; see
    /// TPCMotorBytesChange.
    /// </summary>
    public int NotDirtyCount = HelperNetWork.NotDirtyCount;
    bool _dirty = true;

    public bool DirtySinProcesar;

    public Transform TransformadaaSerializar;

    public Vector3 LocalPosicion0;
    public Vector3 LocalRotation0;

    public bool CargadoAvatar;
    bool _inicializado;

    long BytesProcesados;
    float TiempoUpdate = 0;

    public string NombreJugador;
    public string AvatarURL;

    /// <summary>
    /// The first array is what this tick sends and is empty when nothing is due. The second keeps
    /// the last bytes sent, for comparison with TPCMotorBytes.
    /// </summary>
    public byte[] BytesTransformadasSerializar = new byte[0];
    public byte[] BytesTransformadasSerializar0 = new byte[0];

    public float SegundosMandarTransformadaEntera = HelperNetWork.Sincronizaciones.SegundosMandarTransformadaEntera;


    public event MensajeReenviableRecibidoDelegate MensajeRecibido;
    public event sinargumentosDelegado OnAnimationPTW;
    public event intdelegado OnAnimatorIKPTW;

    public AudioListener AudioListener;
    public Animator Animator;

    public float Mindistance
    {
        get { return AudioSource.minDistance; }
        set { AudioSource.minDistance = value; }
    }

    public float MaxDistance
    {
        get { return AudioSource.maxDistance; }
        set { AudioSource.maxDistance = value; }
    }

    internal void MensajeRecibidoRaise(NetMensajeBase mensaje, DatagramaPTW datagramaContenedor, CanalBase canal)
    {
        MensajeRecibido?.Invoke(mensaje, datagramaContenedor, canal);
    }

    public bool Dirty
    {
        get { return _dirty; }
        set { _dirty = value; }
    }

    /// <summary>
    /// Each read subtracts Time.deltaTime from the countdown, so reading it more than once a frame
    /// shortens the interval. When the countdown drops below zero it resets it and returns LP then
    /// LR; otherwise it returns an empty array.
    /// </summary>
    public byte[] BytesTransformadaEntera
    {
        get
        {
            SegundosMandarTransformadaEntera -= Time.deltaTime;
            if (SegundosMandarTransformadaEntera < 0)
            {
                SegundosMandarTransformadaEntera = HelperNetWork.Sincronizaciones.SegundosMandarTransformadaEntera;
                BytesWriterPTW writer = new BytesWriterPTW();
                writer.WriteBytes(LP);
                writer.WriteBytes(LR);
                return writer.Bytes;
            }
            return new byte[0];
        }
    }

    public bool UseThreshold
    {
        get { return true; }
    }

    public Vector3 Position
    {
        get { return transform.position; }
    }

    public bool PuedoAtravesarPortales
    {
        get { return SoyYo; }
    }

    public bool PuedoCerrarPortales
    {
        get { return true; }
    }

    private void AudioRECPTW_RecMicroDatagrams(DatagramasPTW Datagramas)
    {

    }
    /// <summary>
    /// Only remote avatars hold registered state, so the local avatar does nothing here.
    /// </summary>
    void Dispose()
    {
        if (!SoyYo)
        {
            AudioReader.Dispose();
            HelperNetWork.NetworkControllerPTW.AvatarSync_Remove(this);
        }
    }

    public void ActivarAudioListener(bool enabled = true)
    {
        AudioListener.enabled = enabled;
        if (enabled) AudioListenerExtensions.activeAudioListener = AudioListener;
    }

    /// <summary>
    /// The initialized flag is set before RegistrarAvatar, so later OnEnable calls register again.
    /// A null TransformadaaSerializar falls back to this object's transform.
    /// </summary>
    public void InitAvatar(long IDusuario, string NombreJugador, NetCargarNuevoAvatarMensaje NCNA, Animator Animator, Transform TransformadaaSerializar = null)
    {
        Init(IDusuario);

        this.NombreJugador = NombreJugador;
        if (TransformadaaSerializar == null)
        {
            this.TransformadaaSerializar = gameObject.transform;
        }
        else
        {
            this.TransformadaaSerializar = TransformadaaSerializar;
        }

        Oidos.enabled = SoyYo;
        AvatarURL = NCNA.AvatarURL;
        this.Animator = Animator;

        _inicializado = true;

        RegistrarAvatar();
        SetAudio3D(NCNA.AudioMindDistance, NCNA.AudioMaxDistance);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Before InitAvatar has run there is nothing to register, so an early enable does nothing.
        if (_inicializado) RegistrarAvatar();
    }

    /// <summary>
    /// A remote avatar joins the controller's sync list and starts its audio reader. The local one
    /// becomes MiAvatarSyncController instead. Both are marked as loaded.
    /// </summary>
    public void RegistrarAvatar()
    {
        if (!SoyYo)
        {
            HelperNetWork.NetworkControllerPTW.AvatarSync_ADD(this);
            CargadoAvatar = true;
            AudioReader.Init();
        }
        else
        {
            CargadoAvatar = true;
            HelperNetWork.NetworkControllerPTW.MiAvatarSyncController = this;
        }
    }

    /// <summary>
    /// The source is fully 3D with linear rolloff, and it starts at 1 to 2 units until SetAudio3D
    /// or SetAudioSpehere changes the range. T is built while LP, LR and LS are still zero.
    /// </summary>
    public override void Awake()
    {
        if (AudioReader == null) AudioReader = new AudioStreamReaderPTW();

        if (AudioReader.AudioSource == null) AudioReader.AudioSource = gameObject.AddComponentSiNoExiste<AudioSource>();

        AudioSource = AudioReader.AudioSource;

        AudioSource.spatialBlend = 1f;
        AudioSource.rolloffMode = AudioRolloffMode.Linear;
        Mindistance = 1f;
        MaxDistance = 2f;
        T = new TransformNetSyncPTW_Data(LP.x, LP.y, LP.z, LR.x, LR.y, LR.z, LS.x, LS.y, LS.z, IDusuario_IDRed);
        Oidos = gameObject.AddComponentSiNoExiste<AudioListener>();
    }

    /// <summary>
    /// Keeps only the flagged bones the animator can resolve. A bone that throws or is null is
    /// skipped and shifts every later bone in the byte layout.
    /// </summary>
    public void CargarTransformadasaSincronizar(Animator Animator, List<HumanbodySync> humanBodyAvatar)
    {
        TransformadasAvatar.Clear();

        for (int i = 0, len = humanBodyAvatar.Count; i < len; i++)
        {
            if (humanBodyAvatar[i].Sincronizar)
            {
                try
                {
                    Transform T = Animator.GetBoneTransform(humanBodyAvatar[i].HumanBodyBones);
                    HumanbodySync Hum = new HumanbodySync();
                    Hum.T = T;
                    Hum.Sincronizar = true;
                    Hum.HumanBodyBones = humanBodyAvatar[i].HumanBodyBones;
                    if (T != null) TransformadasAvatar.Add(Hum);
                }
                catch (System.Exception) { }
            }
        }
    }

    /// <summary>
    /// Writes one Euler Vector3 per bone in list order, with no count or bone ID.
    /// </summary>
    public byte[] TransformadasToBytes()
    {
        BytesWriterPTW writer = new BytesWriterPTW();

        for (int i = 0, len = TransformadasAvatar.Count; i < len; i++)
        {
            HumanbodySync Transformada = TransformadasAvatar[i];
            if (Transformada.Sincronizar)
            {
                writer.WriteBytes(Transformada.T.localEulerAngles);
            }
        }
        return writer.Bytes;
    }

    /// <summary>
    /// Reads vectors in the same order; an exception partway leaves the earlier bones already set
    /// and is only logged.
    /// </summary>
    public void TransformadasFromBytes(byte[] bytes)
    {
        try
        {
            BytesReaderPTW reader = new BytesReaderPTW(bytes);

            for (int i = 0, len = TransformadasAvatar.Count; i < len; i++)
            {
                HumanbodySync Transformada = TransformadasAvatar[i];
                if (Transformada.Sincronizar)
                {
                    Transformada.T.localEulerAngles = reader.Vector3_Read();
                }
            }
        }
        catch (System.Exception ex)
        {
            HelperNetWork.LogError("Error en TransformadasFromBytes: " + ex.Message, CanalComunicacion.CanalSincAvatar);
        }
    }

    public override void OnDisable()
    {
        Dispose();
    }

    public void AddAudioData(DatagramaPTW datagrama)
    {
        // Datagrams whose original sender is this avatar's own ID are not played back.
        if (datagrama.Cabecera.IDUsuairoSenderOriginal != IDusuario_IDRed) AudioReader.FromDatagrama(datagrama);
    }

    void OnAnimatorMove()
    {
        OnAnimationPTW?.Invoke();
    }

    void OnAnimatorIK(int layerIndex)
    {
        OnAnimatorIKPTW?.Invoke(layerIndex);
    }

    public void FromData(NetMensajeBase data)
    {

    }

    internal void SetAudio3D(float minDistance, float maxdistance)
    {
        AudioReader.SetAudio3D(minDistance, maxdistance);
    }

    internal void GetAudio3D(ref float minDistance, ref float maxdistance)
    {
        AudioReader.GetAudio3D(ref minDistance, ref maxdistance);
    }

    internal void EventosAudioRect(bool Enabled)
    {
        if (!Enabled)
        {
            HelperNetWork.AudioRECPTW.RecMicroDatagrams -= AudioRECPTW_RecMicroDatagrams;
        }
        else
        {
            HelperNetWork.AudioRECPTW.RecMicroDatagrams += AudioRECPTW_RecMicroDatagrams;
        }
    }

    /// <summary>
    /// Position is tested first; the threshold is compared with the squared distance, so a value of
    /// 0.01 needs a move over 0.1 units, and 0 counts any change flagged by hasChanged. Rotation
    /// uses the squared difference of raw Euler angles. This method does not reset hasChanged.
    /// </summary>
    public bool TranformadaCambiada()
    {
        if (TransformadaaSerializar.hasChanged)
        {

            if (HelperNetWork.NetworkSyncManagerPTW.DistanciaUpdateAvatar == 0 || Vector3.SqrMagnitude(LocalPosicion0 - TransformadaaSerializar.localPosition) > HelperNetWork.NetworkSyncManagerPTW.DistanciaUpdateAvatar)
            {
                LocalPosicion0 = TransformadaaSerializar.localPosition;
                DirtySinProcesar = true;
                return true;
            }

            if (Vector3.SqrMagnitude(LocalRotation0 - TransformadaaSerializar.localEulerAngles) > HelperNetWork.NetworkSyncManagerPTW.GiroUpateAvatar)
            {
                LocalRotation0 = TransformadaaSerializar.localEulerAngles;
                DirtySinProcesar = true;
                return true;
            }

            return false;
        }
        return false;
    }

    public override void UpdateClient()
    {
        if (SoyYo)
        {
            TiempoUpdate -= Time.deltaTime;
            TiempoUpdate = HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.UpdateSeconds0;
            // The comparison runs before LP and LR take the new sample, so AvatarParado is true
            // only when nothing moved at all since the previous tick.
            AvatarParado = LP.EsExatamenteIgual(TransformadaaSerializar.localPosition) && LR.EsExatamenteIgual(TransformadaaSerializar.localEulerAngles);
            LP = TransformadaaSerializar.localPosition;
            LR = TransformadaaSerializar.localEulerAngles;

            // When the bytes changed or the grace countdown is still running, both arrays take
            // TPCMotorBytes. Otherwise an empty array is sent and the comparison copy keeps the
            // last bytes.
            if (TPCMotorBytesChange())
            {
                BytesTransformadasSerializar = TPCMotorBytes;
                BytesTransformadasSerializar0 = TPCMotorBytes;
            }
            else
            {
                BytesTransformadasSerializar = new byte[0];
            }
            BytesProcesados = BytesTransformadasSerializar.Length;
            DirtySinProcesar = false;
        }

        CheckAudioListener();
    }

    /// <summary>
    /// Runs every tick so that only the local avatar's listener stays enabled.
    /// </summary>
    public void CheckAudioListener()
    {
        if (SoyYo)
        {
            if (!AudioListener.enabled) AudioListener.enabled = SoyYo;
        }
        else
        {
            if (AudioListener.enabled) AudioListener.enabled = false;
        }
    }

    public byte[] TPCMotorBytes = new byte[0];

    /// <summary>
    /// A length difference, even from an empty array, or any differing byte resets NotDirtyCount
    /// and reports a change. After that, unchanged ticks still return true while the count is at
    /// least 0, decrementing it. With a reset value of 3, four more unchanged ticks report dirty
    /// and the fifth returns false.
    /// </summary>
    public bool TPCMotorBytesChange()
    {
        int len = BytesTransformadasSerializar0.Length;
        if (len != TPCMotorBytes.Length)
        {
            NotDirtyCount = HelperNetWork.NotDirtyCount;
            Dirty = true;
            return true;
        }

        for (int i = 0; i < len; i++)
        {
            if (BytesTransformadasSerializar0[i] != TPCMotorBytes[i])
            {
                NotDirtyCount = HelperNetWork.NotDirtyCount;
                Dirty = true;
                return true;
            }
        }


        if (NotDirtyCount < 0)
        {
            Dirty = false;
            return false;
        }
        else
        {
            NotDirtyCount--;
            Dirty = true;
            return true;
        }
    }

    internal void UpdateTransformada(NetMensajeBase tA)
    {
        MensajeSincronizacionRecibidoRaise(tA);
    }

    public void SetAudioSpehere(NetAudioConfig netAudioConfig)
    {
        SetAudioSpehere(new Vector2(netAudioConfig.MinDistance, netAudioConfig.MaxDistance), netAudioConfig.RenderSpheres);
    }

    /// <summary>
    /// Sets the range on the AudioSource directly, not through AudioReader.SetAudio3D. Render
    /// decides whether LateUpdateClient draws the spheres.
    /// </summary>
    public void SetAudioSpehere(Vector2 MinMax, bool Render)
    {
        AudioSource.minDistance = MinMax.x;
        AudioSource.maxDistance = MinMax.y;
        ShowAudioSpheres = Render;
    }

    public override void LateUpdateClient()
    {
        base.LateUpdateClient();

        // Draws translucent and wire spheres at the minimum (red) and maximum (yellow) distances,
        // every frame while enabled.
        if (ShowAudioSpheres || HelperNetWork.ShowAllAudioSPheres)
        {
            Vector3 p = TransformadaaSerializar.position;
            Color colmin = new Color(1, 0, 0, 0.25f);
            Color colminWire = new Color(1, 0, 0, 1f);
            IMDraw.Sphere3D(p, AudioSource.minDistance, colmin);
            IMDraw.WireSphere3D(p, AudioSource.minDistance, colminWire);

            Color colmax = new Color(1, 1, 0, 0.25f);
            Color colmaxWire = new Color(1, 1, 0, 1f);
            IMDraw.Sphere3D(p, AudioSource.maxDistance, colmax);
            IMDraw.WireSphere3D(p, AudioSource.maxDistance, colmaxWire);
        }
    }

    internal void RenderizarAudio(List<DatagramaPTW> datagramas)
    {
        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.Audio)
        {
            HelperNetWork.Log("Recibidos del servidor " + (datagramas.Count).ToString() + " Datagramas de audio", CanalComunicacion.CanalAudio);
        }

        AudioReader.AddDatagramas(datagramas);
    }

    /// <summary>
    /// All gestures are cleared first, so only one stays on. Neutra maps to -1 and leaves them all
    /// off.
    /// </summary>
    public void SetEmocion(TipoEmocion emocion)
    {
        GestosID.ResetGestos(Animator);
        int gestoID = GestosID.DameID(emocion);
        if(gestoID!=-1) Animator.SetBool(gestoID, true);
    }

    public void SetHappy(byte happy)
    {
        Animator.SetFloat(GestosID.HappyRange_ID, happy);
    }

    public void Teleport( Vector3 position, Quaternion rotation, Transform entry, Transform exit)
    {
        // The camera rig's parent is saved so it can be put back after the move.
        Transform padreCamara = HelperNetWork.MainCameraPadre.parent;

        try
        {
            // Parenting the rig to the avatar carries the camera along with the teleport. The
            // event fires while it is still attached.
            HelperNetWork.MainCameraPadre.SetParent(transform);
            transform.position = position;
            transform.rotation = rotation;
           
            HelperNetWork.TeletransportadoElementoSeguidoporlaCamaraRaiseEvent();
        }
        catch (System.Exception)
        {
        }
        // Runs even when the move throws, because the catch swallows the exception.
        HelperNetWork.MainCameraPadre.SetParent(padreCamara);
       
    }
}
