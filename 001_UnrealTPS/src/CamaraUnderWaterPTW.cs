/*
 * Decides each physics step whether the camera's eye is under water and drives the underwater
 * effects. It casts a ray down from 1000 units above the camera to find AguaMeshCollider surfaces.
 * It toggles the underwater blur and the WaterDropsIME effect, and sends enter and exit calls to
 * the water mesh. Every N steps it also tests for terrain overhead and on four sides to switch the
 * cave interior lighting on EnviromentPTW.Cielo. LuxWater_UnderWaterRenderingPTW.SetCam picks the
 * active camera through Activar and Desactivar, and this component forwards OnPreCull and
 * OnRenderImage to that renderer only while it is active. OnEnable must create the blur component
 * before FixedUpdate uses it.
 */
using System.Collections.Generic;
using UnityEngine;
using LuxWater;
using Aura2API;
using UnityEngine.UI;
using VolumetricFogAndMist;
public class CamaraUnderWaterPTW : MonoBehaviour
{
    /// <summary>
    /// Subtracted from the camera height to get the test height aY, so a camera at y = 5 tests
    /// against 4.9.
    /// </summary>
    public float alturaOjos = 0.1f;
    public Collider Collider;
    [HideInInspector]
    public WaterDropsIME WaterDropsIME;
    [HideInInspector]
    public Transform Transformada;
    /// <summary>
    /// This field hides UnityEngine.Debug inside the class, which is why the line drawing below
    /// uses the fully qualified name.
    /// </summary>
    public Text Debug;
    [HideInInspector]
    public LuxWater_UnderWaterRenderingPTW LuxWaterUnderWaterRenderingPTW;
    LuxWater_UnderWaterBlur LuxWater_UnderWaterBlur;
    LuxWater_WaterVolumeTrigger LuxWater_WaterVolumeTrigger;
    LuxWater_ProjectorRenderer LuxWater_ProjectorRenderer;
    /// <summary>
    /// Cleared and recomputed on every FixedUpdate that runs with the camera enabled.
    /// </summary>
    public bool DebajodelAgua;
    Camera _Cam;
    /// <summary>
    /// The water mesh found on the last underwater step, kept so its exit call is sent once when
    /// the camera leaves the water.
    /// </summary>
    AguaMeshCollider AMC0;
    FirstPersonControllerPTW FPC;


    [Tooltip("Elementos Adicionales que se activaran o desactivarán con las funciones Activar Desactivar")]
    public List<GameObject> ElementosActivarDesactivar = new List<GameObject>();



    /// <summary>
    /// Property for the current camera.
    /// </summary>
    public Camera Cam
    {
        get
        {
            // Searches children, including inactive ones, and caches the first Camera found, so
            // later reads skip the search.
            if (_Cam == null)
            {
                _Cam = GetComponentInChildren<Camera>(true);
            }
            return _Cam;
        }
    }
    public Vector3 Position { get { return TransformadaPrincipal.position; } set { TransformadaPrincipal.position = value; } }

    public GameObject Luz;
    public Transform TransformadaPrincipal;
    VolumetricFog VolumetricFog;

    public LayerMask Terrain;
    private int TerrainLayerINT;
    void Awake()
    {
        Transformada = gameObject.transform;
        // Position reads and writes TransformadaPrincipal, so when none is assigned it moves this
        // object itself.
        if (TransformadaPrincipal == null) TransformadaPrincipal = Transformada;
        if (Collider == null) Collider = GetComponent<Collider>();
        // Stored as the raw bit mask that the terrain raycasts in FixedUpdate use as their layer
        // filter.
        TerrainLayerINT = Terrain.value;
    }
    private bool lockCursor = true;
    public void SetCursorLock(bool value)
    {
        lockCursor = value;
        // Unlocking forces the cursor visible right away. FPC is only looked up in Start, so calls
        // made before Start do not reach the mouse look.
        if (!lockCursor)
        {//we force unlock the cursor if the user disable the cursor locking helper
            CursorPTW.lockState = CursorLockMode.None;
            CursorPTW.visible = true;
        }
        if (FPC != null)
        {
            FPC.m_MouseLook.SetCursorLock(value);
        }
    }

    public void Start()
    {
        // Handlers are attached only inside this branch, so a WaterDropsIME that was assigned
        // beforehand is not subscribed. OnDestroy unsubscribes in either case.
        if (WaterDropsIME == null)
        {
            WaterDropsIME = GetComponentInChildren<WaterDropsIME>(true);
            if (WaterDropsIME == null) WaterDropsIME = gameObject.AddComponent<WaterDropsIME>();
            WaterDropsIME.Entrar += WaterDropsIME_Entrar;
            WaterDropsIME.Salir += WaterDropsIME_Salir;
        }
        FPC = GetComponentInParent<FirstPersonControllerPTW>();

        var ac = gameObject.GetComponent<AuraCamera>();
        if (ac == null)
        {
            ac = gameObject.AddComponent<AuraCamera>();
        }

        // The null check makes the registration with EnviromentPTW and the fog creation run once
        // per component. The fog is added disabled.
        if (VolumetricFog == null)
        {
            EnviromentPTW.Cielo.AddAuraCamera(ac);
            EnviromentPTW.CamarasAdd(Cam);
            VolumetricFog = gameObject.AddComponent<VolumetricFog>();
            VolumetricFog.enabled = false;
            VolumetricFog.renderBeforeTransparent = false;
            VolumetricFog.lightingModel = LIGHTING_MODEL.Natural;
            VolumetricFog.transparencyBlendMode = TRANSPARENT_MODE.Blend;

            EnviromentPTW.Cielo.AddVolumetricFog(VolumetricFog);

        }
    }
    /// <summary>
    /// OnEnable runs before Start and before any FixedUpdate, so the blur component always exists
    /// when FixedUpdate enables or disables it.
    /// </summary>
    private void OnEnable()
    {
       
        if (Collider == null)
        {
            // Fallback trigger volume of radius 0.1, used when no collider was found in Awake.
            SphereCollider sc = gameObject.AddComponent<SphereCollider>();
            sc.radius = 0.1f;
            Collider = sc;
        }

        if (LuxWater_UnderWaterBlur == null)
        {
            LuxWater_UnderWaterBlur = gameObject.AddComponent<LuxWater_UnderWaterBlur>();
            LuxWater_UnderWaterBlur.enabled = false;
        }

        if (LuxWater_WaterVolumeTrigger == null)
        {
            LuxWater_WaterVolumeTrigger = gameObject.AddComponent<LuxWater_WaterVolumeTrigger>();
            LuxWater_WaterVolumeTrigger.active = true;
        }

        if (EnviromentPTW.EnviromentPTW_Controller != null && EnviromentPTW.EnviromentPTW_Controller.PanelBrujula != null) EnviromentPTW.EnviromentPTW_Controller.PanelBrujula.SetObjeto(this.transform);
    }
    internal void Desactivar()
    { 
        gameObject.SetActive(false);
        // Clearing the renderer reference makes OnPreCull and OnRenderImage stop forwarding while
        // this camera is inactive.
        LuxWaterUnderWaterRenderingPTW = null;

        int c1 = ElementosActivarDesactivar.Count;
        for (int i1 = 0; i1 < c1; i1++)
        {
            ElementosActivarDesactivar[i1].SetActive(false);
        }

        if (Collider)
        {
            Collider.enabled = false;
        }
    }
    internal void Activar(LuxWater_UnderWaterRenderingPTW LuxWaterUnderWaterRenderingPTW)
    {
        gameObject.SetActive(true);
        this.LuxWaterUnderWaterRenderingPTW = LuxWaterUnderWaterRenderingPTW;
     
        int c1 = ElementosActivarDesactivar.Count;
        for (int i1 = 0; i1 < c1; i1++)
        {
            ElementosActivarDesactivar[i1].SetActive(true);
        }
        if (Collider)
        {
            Collider.enabled = true;
        }
    }
    private void OnDestroy()
    {
        if (WaterDropsIME != null)
        {
            WaterDropsIME.Entrar -= WaterDropsIME_Entrar;
            WaterDropsIME.Salir -= WaterDropsIME_Salir;
        }
    }
    private void WaterDropsIME_Salir()
    {
        
    }
    /// <summary>
    /// Both camera callbacks hand the frame to the active underwater renderer and do nothing when
    /// this camera is not the one set by SetCam.
    /// </summary>
    void OnPreCull()
    {
        if (LuxWaterUnderWaterRenderingPTW != null) LuxWaterUnderWaterRenderingPTW.OnPreCull();
    }
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (LuxWaterUnderWaterRenderingPTW != null) LuxWaterUnderWaterRenderingPTW.OnRenderImage(source, destination);
    }

    private void WaterDropsIME_Entrar()
    {
     
    }
    /// <summary>
    /// Interval of the cave test in fixed steps. A value of 10 tests on every tenth step once the
    /// camera is inside.
    /// </summary>
    public int ComprobarDentroGrutaCadaNFotogramas = 10;
    
    void FixedUpdate()
    {
        if (!Cam.enabled) return;


        // This ray has no length limit and no layer mask, so it collects every collider straight
        // below the point 1000 units above the camera.
        var a = Physics.RaycastAll(new Ray(Transformada.position + new Vector3(0, 1000, 0), Vector3.down));
        UnityEngine.Debug.DrawLine(Transformada.position + new Vector3(0, 1000, 0), Transformada.position, Color.red, 0.1f);
        int c = a.Length;
        // Both flags are reset here, so they end up true only when a hit qualifies during this
        // same step.
        DebajodelAgua = false;
        if (LuxWaterUnderWaterRenderingPTW != null) LuxWaterUnderWaterRenderingPTW.DentrodelAgua = false;
        float aY = Transformada.position.y-alturaOjos;
        for (int i = 0; i < c; i++)
        {
            var agua = a[i].collider.gameObject.GetComponent<AguaMeshCollider>();
            if (agua != null)
            {
                // A water mesh counts when its hit point or its upper limit lies above eye height,
                // and the camera is above the water's lower level. For example, a hit at y = 10
                // with the camera at 8 gives aY = 7.9, and with NivelInferiorAgua = 2 the camera
                // is under water.
                if (a[i].point.y > aY || agua.LimiteSuperiorAgua(Transformada.position).y > aY)
                {
                    if (Transformada.position.y > agua.NivelInferiorAgua)
                    {
                        // DebajodelAgua was cleared above and the loop breaks right after setting
                        // it, so this check passes and Show runs on every step that finds water.
                        if (!DebajodelAgua)
                        {
                            WaterDropsIME.Show(agua);
                        }
                        DebajodelAgua = true;
                        LuxWater_UnderWaterBlur.enabled = true;
                        LuxWater_UnderWaterBlur.blurIterations = 1;

                        if (LuxWaterUnderWaterRenderingPTW != null) LuxWaterUnderWaterRenderingPTW.DentrodelAgua = true;

                        agua.OnTriggerEnterPTW(Cam, VolumetricFog.enabled);
                        EnviromentPTW.EnviromentPTW_Controller.animatedCookie.Activar(true);


                        // Half the height of the near plane. With near = 0.3 and fov = 60, this is
                        // 0.3 × tan 30° ≈ 0.173.
                        float nearDist = Cam.nearClipPlane * Mathf.Tan(Cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
                        // Depth below the hit point, plus the near-plane half-height, scaled by
                        // 0.25. With a hit at y = 10 and the camera at 8, this is (−2 + 0.173) ×
                        // 0.25 ≈ −0.457.
                        float dist = (-(a[i].point.y-this.transform.position.y) + nearDist) * 0.25f;
                        WaterDropsIME.SetEffectsIntensity(dist);
                        AMC0 = agua;
                        break;
                    }
                }
            }
        }
        // The exit call and the cookie switch-off happen once, on the first dry step, because AMC0
        // is cleared. Hide and disabling the blur repeat on every dry step.
        if (!DebajodelAgua)
        {
            if (AMC0 != null)
            {
                AMC0.OnTriggerExitPTW(GetComponent<Collider>(),VolumetricFog.enabled,Cam);
                EnviromentPTW.EnviromentPTW_Controller.animatedCookie.Activar(false);
                AMC0 = null;
            }

            WaterDropsIME.Hide();
            LuxWater_UnderWaterBlur.enabled = false;


          
        }


        // The label is updated only while a renderer is assigned.
        if (Debug)
        {
            if (LuxWaterUnderWaterRenderingPTW != null)
            {
                Debug.text = (LuxWaterUnderWaterRenderingPTW.DentrodelAgua) ? "Debajo del Agua" : "";
            };
        }

        //Aura2 Iluminacion dentro de una gruta o caverna

        VecesDentroGruta++;
        // While interior lighting is off, the test runs on every step. Once it is on, it runs only
        // every ComprobarDentroGrutaCadaNFotogramas steps.
        if (VecesDentroGruta >= ComprobarDentroGrutaCadaNFotogramas || !IluminacionInterior)
        {
            VecesDentroGruta = 0;

            // A length of 1000 from 1000 units above ends exactly at the camera, so only terrain
            // overhead is hit.
            a = Physics.RaycastAll(new Ray(Transformada.position + new Vector3(0, 1000, 0), Vector3.down),1000, TerrainLayerINT);
            c = a.Length;
            bool DentroDeCaverna = false;
            for (int i = 0; i < c; i++)
            {
                if (a[i].point.y > aY)
                {
                    // With terrain overhead, the camera counts as inside a cave only if 50-unit
                    // rays to the right, left, front and back all hit terrain. The first overhead
                    // hit decides the result either way.
                    bool I1 = false, I2 = false, I3 = false, I4 = false;
                    RaycastHit impactoLateral;
                    Physics.Raycast(Transformada.position, Transformada.right, out impactoLateral, 50, TerrainLayerINT);
                    I1 = impactoLateral.collider != null;
                    Physics.Raycast(Transformada.position, -Transformada.right, out impactoLateral, 50, TerrainLayerINT);
                    I2 = impactoLateral.collider != null;
                    Physics.Raycast(Transformada.position, Transformada.forward, out impactoLateral, 50, TerrainLayerINT);
                    I3 = impactoLateral.collider != null;
                    Physics.Raycast(Transformada.position, -Transformada.forward, out impactoLateral, 50, TerrainLayerINT);
                    I4 = impactoLateral.collider != null;
                    if(!(I1 && I2 && I3 && I4))
                    {
                        break;
                    }
                    DentroDeCaverna = true;
                    break;
                }
            }

            // The setter pushes the value to EnviromentPTW.Cielo every time the test runs, even
            // when the value is unchanged.
            IluminacionInterior = DentroDeCaverna;
        }
        
    }

    public float CamFieldOfView;
    /// <summary>
    /// Restores the field of view saved by EnterPlayMode. Both methods read _Cam directly, so they
    /// rely on the Cam property having run first, as Start and FixedUpdate do.
    /// </summary>
    internal void ExitPlayMode()
    {
        _Cam.fieldOfView= CamFieldOfView;
    }

    internal void EnterPlayMode()
    {
        CamFieldOfView =_Cam.fieldOfView;
    }

    /// <summary>
    /// Counts fixed steps since the last cave test and is reset to 0 when a test runs.
    /// </summary>
    public int VecesDentroGruta = 0;

    public bool _IluminacionInterior = false;

    public bool IluminacionInterior { get { return _IluminacionInterior; } set { EnviromentPTW.Cielo.IluminacionInterior = value; _IluminacionInterior = value; } }
}
