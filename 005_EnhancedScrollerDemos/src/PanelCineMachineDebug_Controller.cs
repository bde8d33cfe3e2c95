/*
 * Shows a Cinemachine composer's soft and hard framing zones as resizable UI strips over this
 * panel, and writes edits back. Update calls FromCinemaVirtualCamera every frame. It reads the
 * composer fractions through ComposerSettings, sizes the strips from them, pushes the panel-held
 * offsets and noise into the camera, and lays out the side panels. Edge drag handles call
 * UpdateSize_UPDown with the dragged edge and then ToCinemaVirtualCamera. That method turns strip
 * sizes back into fractions and clamps them so hard and soft edges keep their order.
 * ComposerSettings, Transposer and NoiseSettings exist only after Awake, which
 * FromCinemaVirtualCamera runs itself if needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class PanelCineMachineDebug_Controller : MonoBehaviour
{
    public MoveCameraCineMachine MoveCameraCineMachine_CamaraPrincipal;
    /// <summary>
    /// Inicializado turns true at the end of Awake and guards the manual Awake call in
    /// FromCinemaVirtualCamera. InicializadosValores turns true only when InitValues has finished.
    /// </summary>
    public bool Inicializado = false,InicializadosValores = false;

    /// <summary>
    /// Setting false zeroes the world and local position and rotation of the virtual camera's
    /// transform, deactivates this GameObject, and hides the panels and the key frame marker.
    /// Setting true only enables and activates. The getter reports the component's enabled flag,
    /// not whether the GameObject is active.
    /// </summary>
    public bool Activo { get { return enabled; } set { enabled = value; if (value == false) { CinemachineVirtualCamera.gameObject.transform.position =Vector3.zero; CinemachineVirtualCamera.gameObject.transform.localPosition = Vector3.zero; CinemachineVirtualCamera.gameObject.transform.eulerAngles = Vector3.zero; CinemachineVirtualCamera.gameObject.transform.localEulerAngles = Vector3.zero; } gameObject.SetActive(value);if (!value) { HidePanels(true); } } }

    public GameObject CineMachine_Core;
    public CinemachinePTW CineMachinePTW;
    public Canvas CanvasPadre;
    public SotfHardEdge_Controller[] EdgesControllers;
    public GameObject KeyFrameCineMachine;
    /// <summary>
    /// TrackerOffset, FollowOffset and the two gains overwrite the camera's composer, transposer
    /// and noise on every FromCinemaVirtualCamera call, so edits made directly on those camera
    /// components are replaced each frame.
    /// </summary>
    public Vector3 TrackerOffset;
    public Vector3 FollowOffset;
    public float AmplitudeGain, FrecuencyGain;
    public NoiseSettings EfectoNoise;
    public RectTransform TargetPoint;
    public GameObject Paneles;
    /// <summary>
    /// Minimum gap, as a screen fraction, that ToCinemaVirtualCamera tries to keep between opposing
    /// soft edges and between a soft edge and the hard edge pushing it.
    /// </summary>
    public float OffsetError;

    public Vector2 targetScreenPositionOffset = Vector2.zero;

    [Range(1, 180)] public float FieldofView = 60;
    public Vector3[] frustumCorners = new Vector3[4];



    //PanelComposer
    [Space(5)]
    public RectTransform PanelTarget,
      SoftLeft, PanelSoftLeft,
      SoftRight, PanelSoftRight,
      SoftButton,
      SoftTop,
      HardLeft, PanelHardLeft,
      HardRight, PanelHardRight,
      HardButton,
      HardTop;

    public Transform LookAt, Follow,SoftLeft_DragBoton;
    public CinemachineVirtualCamera CinemachineVirtualCamera;

    public Camera CamaraPrincipal;

    public ComposerSettings ComposerSettings;

    public CinemachineTransposer Transposer;
    public CinemachineBasicMultiChannelPerlin NoiseSettings;

    

    /// <summary>
    /// Panel width and height in UI units, taken from this RectTransform in Start and on every
    /// FromCinemaVirtualCamera call. Every fraction conversion divides by them, so a zero size
    /// yields infinite or NaN fractions rather than an exception.
    /// </summary>
    public float Alto, Ancho;

    public Vector3 SeguirScreenPoint;

    /// <summary>
    /// Found in Awake under CineMachine_Core. DrawTarget projects through its output camera.
    /// </summary>
    CinemachineBrain brain;

    /// <summary>
    /// Last edge passed to UpdateSize_UPDown. ToCinemaVirtualCamera uses it to pick which side of a
    /// conflicting pair gives way. FromCinemaVirtualCamera resets it to none every frame.
    /// </summary>
    public SoftHardEdge_Type EdgeMove { get; private set; }


    public void FromCinemaVirtualCamera()
    {
        // Lets this run before Unity has called Awake; otherwise ComposerSettings, Transposer and
        // NoiseSettings used below would not exist yet.
        if (Inicializado==false)
        {
            Awake();
        }
        // ComposerSettings runs its load step here, before any strip size below reads its
        // fractions.
        ComposerSettings.LoadValuesFromCinemachineComposer();

        // Keeps the virtual camera's lens at the main camera's field of view on every call.
        CinemachineVirtualCamera.m_LensAttributes.FieldOfView = CamaraPrincipal.fieldOfView;

        // Size is read again on each call, so the strips follow panel resizes.
        Ancho = gameObject.GetComponent<RectTransform>().rect.width;
        Alto = gameObject.GetComponent<RectTransform>().rect.height;

        // Composer values are 0..1 screen fractions; left and top strips take the fraction (the
        // guide rect's min edge), right and bottom take one minus it (its max edge). With Ancho
        // 800 and SoftLeft 0.25 the left strip is 200 wide; Softright 0.75 gives a 200 wide right
        // strip.
        SoftLeft.sizeDelta = new Vector2( ComposerSettings.SoftLeft * Ancho,SoftLeft.sizeDelta.y);
        SoftRight.sizeDelta = new Vector2((1- ComposerSettings.Softright) * Ancho, SoftRight.sizeDelta.y);

        // With Alto 600, SoftTop 0.25 gives a 150 tall top strip, and SoftButton 0.75 gives a 150
        // tall bottom strip.
        SoftTop.sizeDelta = new Vector2(SoftTop.sizeDelta.x, ComposerSettings.SoftTop * Alto);
        SoftButton.sizeDelta = new Vector2(SoftButton.sizeDelta.x, (1 - ComposerSettings.SoftButton) * Alto);

        // With no LookAt, vl stays zero, so the marker is placed relative to the world origin.
        Vector3 vl = Vector3.zero;

        if (LookAt!=null)
        {
            vl = LookAt.position;
        }

        // X and Z of the tracked offset are negated and Y is kept. With LookAt at (1,2,3) and
        // offset (0.5,1,2), the marker goes to (0.5,3,1).
        Vector3 SeguirPos = vl+ new Vector3(-ComposerSettings.cinemachineComposer.m_TrackedObjectOffset.x, ComposerSettings.cinemachineComposer.m_TrackedObjectOffset.y, -ComposerSettings.cinemachineComposer.m_TrackedObjectOffset.z);

        if (KeyFrameCineMachine)
        {
            KeyFrameCineMachine.transform.position = SeguirPos;
        }

        // SeguirPos above used the composer's offset as it stood before this overwrite.
        ComposerSettings.cinemachineComposer.m_TrackedObjectOffset = TrackerOffset;
        NoiseSettings.m_AmplitudeGain = AmplitudeGain;
        NoiseSettings.m_FrequencyGain = FrecuencyGain;
        NoiseSettings.m_Definition = EfectoNoise;
        Transposer.m_FollowOffset = FollowOffset;

        HardLeft.sizeDelta = new Vector2(ComposerSettings.HardLeft * Ancho, HardLeft.sizeDelta.y);
        HardRight.sizeDelta = new Vector2((1 - ComposerSettings.HardRight) * Ancho, HardRight.sizeDelta.y);

        HardTop.sizeDelta = new Vector2(HardTop.sizeDelta.x, ComposerSettings.HardTop * Alto);
        HardButton.sizeDelta = new Vector2(HardButton.sizeDelta.x, (1 - ComposerSettings.HardButton) * Alto);

        // The target panel starts at the inner corner of the soft strips and fills what they
        // leave. With Ancho 800, Alto 600, side strips 200 wide and top and bottom strips 150
        // tall, it sits at (200,150) and is 400 by 300.
        PanelTarget.anchoredPosition = new Vector2(SoftLeft.rect.width, SoftButton.rect.height);
        PanelTarget.sizeDelta = new Vector2(Ancho-(SoftLeft.rect.width+SoftRight.rect.width), Alto -(SoftButton.rect.height + SoftTop.rect.height));

        // Passing none lays out the side panels and also clears EdgeMove each frame.
        UpdateSize_UPDown(SoftHardEdge_Type.none);
    }


    
    /// <summary>
    /// Converts strip sizes back into composer fractions, resolves hard-inside-soft and crossed
    /// soft edges, forces values into range, then calls ComposerSettings.Refresh. Edge handles call
    /// it right after UpdateSize_UPDown, so the strip rects are current.
    /// </summary>
    public void ToCinemaVirtualCamera()
    {
        // Left is the strip width over Ancho and right is one minus it. With Ancho 800 and both
        // strips 200 wide, SoftLeft becomes 0.25 and Softright 0.75.
        ComposerSettings.SoftLeft = SoftLeft.rect.width / Ancho;
        ComposerSettings.Softright = 1-SoftRight.rect.width / Ancho;

        // Top is one minus the top strip height over Alto, and bottom is the bottom strip height
        // over Alto. With Alto 600 and 150 tall strips, SoftTop is 0.75 and SoftButton 0.25.
        ComposerSettings.SoftTop = 1-SoftTop.rect.height / Alto;
        ComposerSettings.SoftButton = SoftButton.rect.height / Alto;
        
        ComposerSettings.HardLeft = HardLeft.rect.width / Ancho;
        ComposerSettings.HardRight = 1-HardRight.rect.width / Ancho;

        ComposerSettings.HardTop = 1-HardTop.rect.height / Alto;
        ComposerSettings.HardButton = HardButton.rect.height / Alto;

        

        // The hard left edge has moved inside the soft one. When HardLeft is the edge being
        // dragged and there is room before Softright, soft follows hard. With SoftLeft 0.25,
        // HardLeft 0.3, Softright 0.75 and OffsetError 0.05, SoftLeft becomes 0.3. Otherwise hard
        // snaps back to soft, and a SoftLeft of zero or less is set to 0.
        if (ComposerSettings.HardLeft > ComposerSettings.SoftLeft)
        {
            if (ComposerSettings.SoftLeft>0) {
                if (ComposerSettings.SoftLeft+OffsetError < ComposerSettings.Softright && EdgeMove== SoftHardEdge_Type.HardLeft)
                {
                    ComposerSettings.SoftLeft = ComposerSettings.HardLeft;
                }
                else
                {
                    ComposerSettings.HardLeft = ComposerSettings.SoftLeft;
                }
            }
            else
            {
                ComposerSettings.SoftLeft = 0;
            }
        }

        // Bottom pair, handled like the left one. If soft taking hard's value would bring it
        // within OffsetError of SoftTop, HardButton takes the old soft value, so the two are
        // exchanged.
        if (ComposerSettings.HardButton > ComposerSettings.SoftButton)
        {
            if (ComposerSettings.SoftButton < 1)
            {
                if (ComposerSettings.SoftButton - OffsetError < ComposerSettings.SoftTop && EdgeMove == SoftHardEdge_Type.HardButton)
                {
                    float t = ComposerSettings.SoftButton;
                    ComposerSettings.SoftButton = ComposerSettings.HardButton;

                    if (ComposerSettings.SoftButton + OffsetError > ComposerSettings.SoftTop)
                    {
                        ComposerSettings.HardButton=t;
                    }
                }
                else
                {
                    ComposerSettings.HardButton = ComposerSettings.SoftButton;
                }
            }
            else
            {
                ComposerSettings.SoftButton = 1;
            }
        }

        // Right pair, mirror of the bottom one. An exchange happens when the new Softright would
        // come within OffsetError of SoftLeft.
        if (ComposerSettings.HardRight < ComposerSettings.Softright)
        {
            if (ComposerSettings.Softright < 1)
            {
                if (ComposerSettings.Softright + OffsetError > ComposerSettings.SoftLeft && EdgeMove == SoftHardEdge_Type.HardRight)
                {
                    float t = ComposerSettings.Softright;

                    ComposerSettings.Softright = ComposerSettings.HardRight;

                    if (ComposerSettings.Softright < ComposerSettings.SoftLeft + OffsetError)
                    {
                        ComposerSettings.HardRight=t;
                    }
                }
                else
                {
                    ComposerSettings.HardRight = ComposerSettings.Softright;
                }
            }
            else
            {
                ComposerSettings.Softright = 1;
            }
        }

        // Top pair. Unlike the others, it does not check EdgeMove. SoftTop always takes HardTop's
        // value, and the two are exchanged when that lands within OffsetError of SoftButton.
        if (ComposerSettings.HardTop < ComposerSettings.SoftTop)
        {
            if (ComposerSettings.SoftTop>0) {
                float t = ComposerSettings.SoftTop;
                ComposerSettings.SoftTop = ComposerSettings.HardTop;

                if (ComposerSettings.SoftTop < ComposerSettings.SoftButton + OffsetError)
                {
                    ComposerSettings.HardTop = t;
                }
                else
                {
                    ComposerSettings.HardTop = ComposerSettings.SoftTop;
                }
            }
            else
            {
                ComposerSettings.SoftTop = 0;
            }
        }

        

        // Crossed or too-close soft edges. With no edge or AllSoft, SoftLeft is pulled 0.05 below
        // Softright. Under any other edge, Softright is pushed 0.05 above SoftLeft. With SoftLeft
        // 0.6, Softright 0.62, OffsetError 0.05 and SoftLeft dragged, Softright becomes 0.65.
        if (ComposerSettings.SoftLeft + OffsetError > ComposerSettings.Softright && (EdgeMove == SoftHardEdge_Type.none || EdgeMove == SoftHardEdge_Type.AllSoft))
        {
            ComposerSettings.SoftLeft = ComposerSettings.Softright-0.05f;
        }
        else if (ComposerSettings.Softright < ComposerSettings.SoftLeft + OffsetError)
        {
                ComposerSettings.Softright = ComposerSettings.SoftLeft + 0.05f;
        }

       

        // Dragging SoftTop, or AllSoft, raises SoftTop above SoftButton. Any other overlap lowers
        // SoftButton below SoftTop.
        if (ComposerSettings.SoftTop < ComposerSettings.SoftButton + OffsetError && (EdgeMove== SoftHardEdge_Type.SoftTop || EdgeMove==SoftHardEdge_Type.AllSoft))
        {
            ComposerSettings.SoftTop = ComposerSettings.SoftButton + 0.05f;
        }
        else if (ComposerSettings.SoftButton + OffsetError > ComposerSettings.SoftTop)
        {
            ComposerSettings.SoftButton = ComposerSettings.SoftTop-0.05f;
        }

        // These range clamps run last, so they override the pair fixes above. Each fraction is
        // checked against one bound only: top and right above 1, bottom and left below 0. A value
        // past the bound is set just inside it.
        if (ComposerSettings.HardTop > 1)
        {
            ComposerSettings.HardTop = 0.998f;
        }
        if (ComposerSettings.HardButton < 0)
        {
            ComposerSettings.HardButton = 0.008f;
        }
        if (ComposerSettings.HardLeft < 0)
        {
            ComposerSettings.HardLeft = 0.008f;
        }
        if (ComposerSettings.HardRight > 1)
        {
            ComposerSettings.HardRight = 0.998f;
        }

        if (ComposerSettings.SoftTop > 1)
        {
            ComposerSettings.SoftTop = 0.998f;
        }
        if (ComposerSettings.SoftButton < 0)
        {
            ComposerSettings.SoftButton = 0.008f;
        }
        if (ComposerSettings.SoftLeft < 0)
        {
            ComposerSettings.SoftLeft = 0.008f;
        }
        if (ComposerSettings.Softright > 1)
        {
            ComposerSettings.Softright = 0.998f;
        }

        // Called once, after every adjustment, so it sees the final clamped values.
        ComposerSettings.Refresh();
    }

    
    /// <summary>
    /// Same conversion and clamping as ToCinemaVirtualCamera, except the top-pair exchange tests
    /// SoftTop + OffsetError &gt; SoftButton, and it ends without calling ComposerSettings.Refresh.
    /// </summary>
    public void ToCinemaVirtualCamera_old()
    {
        ComposerSettings.SoftLeft = SoftLeft.rect.width / Ancho;
        ComposerSettings.Softright = 1 - SoftRight.rect.width / Ancho;

        ComposerSettings.SoftTop = 1 - SoftTop.rect.height / Alto;
        ComposerSettings.SoftButton = SoftButton.rect.height / Alto;

        ComposerSettings.HardLeft = HardLeft.rect.width / Ancho;
        ComposerSettings.HardRight = 1 - HardRight.rect.width / Ancho;

        ComposerSettings.HardTop = 1 - HardTop.rect.height / Alto;
        ComposerSettings.HardButton = HardButton.rect.height / Alto;



        if (ComposerSettings.HardLeft > ComposerSettings.SoftLeft)
        {
            if (ComposerSettings.SoftLeft > 0)
            {
                if (ComposerSettings.SoftLeft + OffsetError < ComposerSettings.Softright && EdgeMove == SoftHardEdge_Type.HardLeft)
                {
                    ComposerSettings.SoftLeft = ComposerSettings.HardLeft;
                }
                else
                {
                    ComposerSettings.HardLeft = ComposerSettings.SoftLeft;
                }
            }
            else
            {
                ComposerSettings.SoftLeft = 0;
            }
        }

        if (ComposerSettings.HardButton > ComposerSettings.SoftButton)
        {
            if (ComposerSettings.SoftButton < 1)
            {
                if (ComposerSettings.SoftButton - OffsetError < ComposerSettings.SoftTop && EdgeMove == SoftHardEdge_Type.HardButton)
                {
                    float t = ComposerSettings.SoftButton;
                    ComposerSettings.SoftButton = ComposerSettings.HardButton;

                    if (ComposerSettings.SoftButton + OffsetError > ComposerSettings.SoftTop)
                    {
                        ComposerSettings.HardButton = t;
                    }
                }
                else
                {
                    ComposerSettings.HardButton = ComposerSettings.SoftButton;
                }
            }
            else
            {
                ComposerSettings.SoftButton = 1;
            }
        }

        if (ComposerSettings.HardRight < ComposerSettings.Softright)
        {
            if (ComposerSettings.Softright < 1)
            {
                if (ComposerSettings.Softright + OffsetError > ComposerSettings.SoftLeft && EdgeMove == SoftHardEdge_Type.HardRight)
                {
                    float t = ComposerSettings.Softright;

                    ComposerSettings.Softright = ComposerSettings.HardRight;

                    if (ComposerSettings.Softright < ComposerSettings.SoftLeft + OffsetError)
                    {
                        ComposerSettings.HardRight = t;
                    }
                }
                else
                {
                    ComposerSettings.HardRight = ComposerSettings.Softright;
                }
            }
            else
            {
                ComposerSettings.Softright = 1;
            }
        }

        if (ComposerSettings.HardTop < ComposerSettings.SoftTop)
        {
            if (ComposerSettings.SoftTop > 0)
            {
                float t = ComposerSettings.SoftTop;
                ComposerSettings.SoftTop = ComposerSettings.HardTop;

                if (ComposerSettings.SoftTop + OffsetError > ComposerSettings.SoftButton)
                {
                    ComposerSettings.HardTop = t;
                }
                else
                {
                    ComposerSettings.HardTop = ComposerSettings.SoftTop;
                }
            }
            else
            {
                ComposerSettings.SoftTop = 0;
            }
        }



        if (ComposerSettings.SoftLeft + OffsetError > ComposerSettings.Softright && (EdgeMove == SoftHardEdge_Type.none || EdgeMove == SoftHardEdge_Type.AllSoft))
        {
            ComposerSettings.SoftLeft = ComposerSettings.Softright - 0.05f;
        }
        else if (ComposerSettings.Softright < ComposerSettings.SoftLeft + OffsetError)
        {
            ComposerSettings.Softright = ComposerSettings.SoftLeft + 0.05f;
        }



        if (ComposerSettings.SoftTop < ComposerSettings.SoftButton + OffsetError && (EdgeMove == SoftHardEdge_Type.SoftTop || EdgeMove == SoftHardEdge_Type.AllSoft))
        {
            ComposerSettings.SoftTop = ComposerSettings.SoftButton + 0.05f;
        }
        else if (ComposerSettings.SoftButton + OffsetError > ComposerSettings.SoftTop)
        {
            ComposerSettings.SoftButton = ComposerSettings.SoftTop - 0.05f;
        }

        if (ComposerSettings.HardTop > 1)
        {
            ComposerSettings.HardTop = 0.998f;
        }
        if (ComposerSettings.HardButton < 0)
        {
            ComposerSettings.HardButton = 0.008f;
        }
        if (ComposerSettings.HardLeft < 0)
        {
            ComposerSettings.HardLeft = 0.008f;
        }
        if (ComposerSettings.HardRight > 1)
        {
            ComposerSettings.HardRight = 0.998f;
        }

        if (ComposerSettings.SoftTop > 1)
        {
            ComposerSettings.SoftTop = 0.998f;
        }
        if (ComposerSettings.SoftButton < 0)
        {
            ComposerSettings.SoftButton = 0.008f;
        }
        if (ComposerSettings.SoftLeft < 0)
        {
            ComposerSettings.SoftLeft = 0.008f;
        }
        if (ComposerSettings.Softright > 1)
        {
            ComposerSettings.Softright = 0.998f;
        }
    }

    /// <summary>
    /// Builds ComposerSettings from the virtual camera's composer, the brain and this panel's
    /// RectTransform, and caches the transposer and noise stages. It turns on the composer guides
    /// and hides the panels and marker. Edge controllers are collected including inactive ones, so
    /// hidden handles still get resized.
    /// </summary>
    void Awake()
    {
        brain = CineMachine_Core.GetComponentInChildren<CinemachineBrain>();
        ComposerSettings = new ComposerSettings(CinemachineVirtualCamera.GetCinemachineComponent<CinemachineComposer>(), brain, this.GetComponent<RectTransform>());

        Transposer = CinemachineVirtualCamera.GetCinemachineComponent<CinemachineTransposer>();
        NoiseSettings = CinemachineVirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        ComposerSettings.cinemachineComposer.m_ShowGuides = true;
        
        EdgesControllers = gameObject.GetComponentsInChildren<SotfHardEdge_Controller>(true);
        
        HidePanels(true);
        Inicializado = true;
    }

    /// <summary>
    /// Unity calls this when this RectTransform changes size, and InitValues calls it directly.
    /// Each handle rescales from the new Ancho.
    /// </summary>
    public void OnRectTransformDimensionsChange()
    {
        

        for (int i = 0; i < EdgesControllers.Length; i++)
        {
            EdgesControllers[i].UpdateSize();
        }

        
    }

    /// <summary>
    /// Paneles stay hidden until InitValues shows them.
    /// </summary>
    void Start()
    {
        Alto = gameObject.GetComponent<RectTransform>().rect.height;
        Ancho = gameObject.GetComponent<RectTransform>().rect.width;
        Paneles.SetActive(false);
    }

    /// <summary>
    /// Paneles are hidden and MoveCameraCineMachine_CamaraPrincipal.Activar(false) is called on
    /// every call. The key frame marker is hidden only when the argument is true, which is the
    /// default.
    /// </summary>
    public void HidePanels(bool OcultarPuntoVerde=true)
    {
        if (OcultarPuntoVerde) {
            KeyFrameCineMachine.SetActive(false);
        }

        Paneles.gameObject.SetActive(false);
        MoveCameraCineMachine_CamaraPrincipal.Activar(false);
    }

    /// <summary>
    /// Coroutine that resets framing after the current frame has rendered. The soft zone becomes
    /// 0.25 to 0.75 on both axes, the hard zone 0.2 to 0.8, and the screen point the center. It
    /// also turns noise off, sets the follow offset to (0,0,10), shows the panels and resizes the
    /// handles.
    /// </summary>
    IEnumerator InitValues()
    {
        KeyFrameCineMachine.SetActive(false);

        yield return new WaitForEndOfFrame();

        ComposerSettings.SoftLeft = 0.25f;
        ComposerSettings.Softright = 0.75f;
        ComposerSettings.SoftTop = 0.75f;
        ComposerSettings.SoftButton = 0.25f;

        ComposerSettings.HardRight = 0.8f;
        ComposerSettings.HardTop = 0.8f;
        ComposerSettings.HardButton = 0.2f;
        ComposerSettings.HardLeft = 0.2f;


        ComposerSettings.ScreenX = 0.5f;
        ComposerSettings.ScreenY = 0.5f;
        

        NoiseSettings.m_AmplitudeGain = 0;
        NoiseSettings.m_FrequencyGain = 0;


        Transposer.m_FollowOffset = new Vector3(0f, 0, 10);
        Paneles.gameObject.SetActive(true);
        OnRectTransformDimensionsChange();

        InicializadosValores = true;
    }

    public void OnDrag(float delta)
    {
    }

    /// <summary>
    /// Values written by a drag are read back on the next frame, so the strips snap to the clamped
    /// fractions.
    /// </summary>
    void Update()
    {
        FromCinemaVirtualCamera();
    }

    /// <summary>
    /// Top and bottom strips are placed after the left strip and span the width the side strips
    /// leave. Side panels start below the top strip and span the height the top and bottom strips
    /// leave. The hard strips are then laid out the same way. With an 800 by 600 panel, 200-wide
    /// sides and 150-tall top and bottom, the top and bottom strips are 400 wide at x 200, and the
    /// side panels are 300 tall at y -150.
    /// </summary>
    internal void UpdateSize_UPDown(SoftHardEdge_Type EdgeMove)
    {
        this.EdgeMove = EdgeMove;

        float sizeaux = gameObject.GetComponent<RectTransform>().rect.width - (SoftLeft.rect.width + SoftRight.rect.width);
        float size = gameObject.GetComponent<RectTransform>().rect.height - (SoftTop.rect.height + SoftButton.rect.height);

        SoftButton.anchoredPosition = new Vector2(SoftLeft.rect.width, SoftButton.anchoredPosition.y);
        SoftButton.sizeDelta= new Vector2(sizeaux, SoftButton.sizeDelta.y);

        SoftTop.anchoredPosition = new Vector2(SoftLeft.rect.width, SoftTop.anchoredPosition.y);
        SoftTop.sizeDelta = new Vector2(sizeaux, SoftTop.sizeDelta.y);


        PanelSoftLeft.anchoredPosition = new Vector2(0, -SoftTop.rect.height);
        // A sizeDelta x of 0 leaves the side panel's width to its anchors.
        PanelSoftLeft.sizeDelta = new Vector2(0,size);


        PanelSoftRight.anchoredPosition = new Vector2(0, -SoftTop.rect.height);
        PanelSoftRight.sizeDelta = new Vector2(0, size);

        sizeaux = gameObject.GetComponent<RectTransform>().rect.width - (HardLeft.rect.width + HardRight.rect.width);
        size = gameObject.GetComponent<RectTransform>().rect.height - (HardTop.rect.height + HardButton.rect.height);

        HardButton.anchoredPosition = new Vector2(HardLeft.rect.width, HardButton.anchoredPosition.y);
        HardButton.sizeDelta = new Vector2(sizeaux, HardButton.sizeDelta.y);

        HardTop.anchoredPosition = new Vector2(HardLeft.rect.width, HardTop.anchoredPosition.y);
        HardTop.sizeDelta = new Vector2(sizeaux, HardTop.sizeDelta.y);


        PanelHardLeft.anchoredPosition = new Vector2(0, -HardTop.rect.height);
        PanelHardLeft.sizeDelta = new Vector2(0, size);


        PanelHardRight.anchoredPosition = new Vector2(0, -HardTop.rect.height);
        PanelHardRight.sizeDelta = new Vector2(0, size);
    }

    /// <summary>
    /// Repeats UpdateSize_UPDown step for step, including recording EdgeMove.
    /// </summary>
    internal void UpdateSize_UPDown_old(SoftHardEdge_Type EdgeMove)
    {
        this.EdgeMove = EdgeMove;

        float sizeaux = gameObject.GetComponent<RectTransform>().rect.width - (SoftLeft.rect.width + SoftRight.rect.width);
        float size = gameObject.GetComponent<RectTransform>().rect.height - (SoftTop.rect.height + SoftButton.rect.height);

        SoftButton.anchoredPosition = new Vector2(SoftLeft.rect.width, SoftButton.anchoredPosition.y);
        SoftButton.sizeDelta = new Vector2(sizeaux, SoftButton.sizeDelta.y);

        SoftTop.anchoredPosition = new Vector2(SoftLeft.rect.width, SoftTop.anchoredPosition.y);
        SoftTop.sizeDelta = new Vector2(sizeaux, SoftTop.sizeDelta.y);


        PanelSoftLeft.anchoredPosition = new Vector2(0, -SoftTop.rect.height);
        PanelSoftLeft.sizeDelta = new Vector2(0, size);


        PanelSoftRight.anchoredPosition = new Vector2(0, -SoftTop.rect.height);
        PanelSoftRight.sizeDelta = new Vector2(0, size);

        sizeaux = gameObject.GetComponent<RectTransform>().rect.width - (HardLeft.rect.width + HardRight.rect.width);
        size = gameObject.GetComponent<RectTransform>().rect.height - (HardTop.rect.height + HardButton.rect.height);

        HardButton.anchoredPosition = new Vector2(HardLeft.rect.width, HardButton.anchoredPosition.y);
        HardButton.sizeDelta = new Vector2(sizeaux, HardButton.sizeDelta.y);

        HardTop.anchoredPosition = new Vector2(HardLeft.rect.width, HardTop.anchoredPosition.y);
        HardTop.sizeDelta = new Vector2(sizeaux, HardTop.sizeDelta.y);


        PanelHardLeft.anchoredPosition = new Vector2(0, -HardTop.rect.height);
        PanelHardLeft.sizeDelta = new Vector2(0, size);


        PanelHardRight.anchoredPosition = new Vector2(0, -HardTop.rect.height);
        PanelHardRight.sizeDelta = new Vector2(0, size);
    }

    /// <summary>
    /// OnGUI can run several times per frame; the marker is placed only while the panels are
    /// active.
    /// </summary>
    public void OnGUI()
    {
        if (Paneles.activeInHierarchy)
        {
            DrawTarget(ComposerSettings.cinemachineComposer.m_TrackedObjectOffset);
        }
    }

    /// <summary>
    /// Offset is taken in the LookAt's local space and projected through the brain's output camera.
    /// The screen point is used directly as the marker's anchored position. Any exception, such as
    /// a missing brain or output camera, just skips this draw.
    /// </summary>
    public void DrawTarget(Vector3 Offset)
    {
       

        Vector2 point;

        try
        {
            if (CinemachineVirtualCamera.LookAt==null)
            {
                return;
            }
            point = brain.OutputCamera.WorldToScreenPoint(CinemachineVirtualCamera.LookAt.TransformPoint(Offset));
            TargetPoint.anchoredPosition = point;
            point.y = Screen.height - point.y;
            
        }
        catch (System.Exception)
        {
            //Cut trying to draw
        }        
    }



    internal void UpdateSubkey()
    {
        
    }
}
