/*
 * Runs a screen-sharing panel. On the master side, Update copies the selected monitor's frame
 * flags and takes up to ChunksPorCiclo encoded chunks each frame, raising EnviarChunks so the
 * caller can send them. On other clients, a decoder draws into ScreenDecode when that image is
 * set. Init shows the panel, enables the encoder only for the master and, one frame later, records
 * the role and fills the monitor list. Changing the monitor restarts the encoder on the new
 * display and resets its buffer through MonitorCambiadoIndex.
 */
using System.Collections;
using System.Collections.Generic;
using FMETP;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShareScreenPTW : MonoBehaviour
{
    private MPTW_Encode EncoderPTW;

    public TMP_Dropdown Monitores;
    public Texture2D TextureCursor;
    public RawImage ScreenDecode;

    public bool FrameTextureReady;

    public bool RequireFrameUpdate;

    public GameViewEncoder GameViewEncoder;
    public Material MatFMDesktop;
    public TextMeshProUGUI BytesLength;
    public Slider Calidad;
    private MPTW_Decode DecoderPTW;
    public GameObject Marco;
    public RectTransform MyRect;

    public UnityEventBool MonitorCambiadoIndex;

    private void Awake()
    {
        Calidad.value = GameViewEncoder.Calidad;
        EncoderPTW = MPTW_Manager.CrearEncoder(GameViewEncoder);
        // Every invocation of MonitorCambiadoIndex, including the one in MonitorCambiado, resets
        // the encoder's buffer.
        MonitorCambiadoIndex.AddListener(EncoderPTW.ResetBuffer_MSG);

        if (ScreenDecode != null)
        {
            DecoderPTW = MPTW_Manager.CrearDecoder(ScreenDecode);
        }
    }

    public delegate void ListadeChunksDelegado(List<byte[]> Chunks);

    /// <summary>
    ///     Enviar chunks solo lo llama el master client
    /// </summary>
    public event ListadeChunksDelegado EnviarChunks;

    public void Calidad_Change()
    {
        GameViewEncoder.Calidad = Calidad.value;
    }

    public void Update()
    {
        // SoyMaster stays false until InitAsync resumes a frame after Init, so nothing is sent
        // before then.
        if (SoyMaster)
        {
            if (FMDesktopManager.instance != null)
            {
                GameViewEncoder.TextureCursor = TextureCursor;
                // The dropdown index is used directly as a monitor index. UpdateListaMonitores
                // builds one option per monitor, so the two line up.
                var monitor = FMDesktopManager.instance.FMMonitors[Monitores.value];
                FrameTextureReady = monitor.FrameTextureReady;
                RequireFrameUpdate = monitor.RequireFrameUpdate;
            }

            UpdateEnvioVideo();
        }
    }

    public void UpdateSize()
    {
        if (SoyMaster)
        {
            // The master panel moves 60 units down. Other clients grow 47 units taller, because
            // subtracting -47 adds to the height.
            MyRect.anchoredPosition -= new Vector2(0, 60);
            MyRect.sizeDelta += new Vector2(0, 0);
        }
        else
        {
            MyRect.anchoredPosition += new Vector2(0, 0);
            MyRect.sizeDelta -= new Vector2(0, -47);
        }
    }

    public int ChunksPorCiclo = 60;
    public void UpdateEnvioVideo()
    {
        // Nothing is sent on frames where the manager returns no chunks.
        var BufferChunks = MPTW_Manager.DameChunksParaManadar(ChunksPorCiclo);
        if (BufferChunks != null)
        {
            MandarDatos(BufferChunks);
        }
    }

    public bool SimularErrorEnvio = true;

    public void MandarDatos(List<byte[]> chunks)
    {
        EnviarChunks?.Invoke(chunks);
    }

    private void Start()
    {
    }


    internal void Init(bool SoyMaster)
    {
        Show();
        GameViewEncoder.enabled = SoyMaster;
        MyRect = GetComponent<RectTransform>();
        StartCoroutine(InitAsync(SoyMaster));
    }

    bool SoyMaster;
    public IEnumerator InitAsync(bool SoyMaster)
    {
        yield return null;
        this.SoyMaster = SoyMaster;
        Marco.SetActive(SoyMaster);
        if (Monitores.options.Count == 0) StartCoroutine(UpdateListaMonitores());
    }

    private void OnRectTransformDimensionsChange()
    {
        Debug.Log("");
    }

    public IEnumerator UpdateListaMonitores()
    {
        Monitores.ClearOptions();
        var optionDatas = new List<TMP_Dropdown.OptionData>();
        while (FMDesktopManager.instance == null) yield return 0;
        // By this point FMDesktopManager.instance exists, because the loop above yields each frame
        // until it does. Option i is labelled Monitor i.
        var Numero = FMDesktopManager.instance.FMMonitors.Length;
        for (var i = 0; i < Numero; i++)
        {
            var op = new TMP_Dropdown.OptionData("Monitor " + i);
            optionDatas.Add(op);
        }

        Monitores.AddOptions(optionDatas);

        Monitores.value = 0;
    }

    public void Monitor_Change()
    {
        StartCoroutine(MonitorCambiado());
    }

    /// <summary>
    ///     Si lo inicializo en dos veceses tengo problemas
    /// </summary>
    /// <returns></returns>
    public IEnumerator MonitorCambiado()
    {
        // The encoder is disabled and a frame passes before StopAll, and the display is set while
        // the encoder is stopped. The dropdown index becomes the display id, so option 2 selects
        // display id 2.
        GameViewEncoder.enabled = false;
        yield return null;
        GameViewEncoder.StopAll();

        GameViewEncoder.FMDesktopTargetDisplay = (FMDesktopDisplayID)Monitores.value;
        GameViewEncoder.ObligaraProcesar = true;

        MonitorCambiadoIndex?.Invoke(true);
        GameViewEncoder.enabled = true;
        GameViewEncoder.StartAll();
    }

    public void Show()
    {
        GameViewEncoder.Reset();
        gameObject.SetActive(true);
    }

    internal void Hide()
    {
        GameViewEncoder.StopAllCoroutines();
        gameObject.SetActive(false);
    }
}
