/*
 * Drives one camera's post-processing. Awake finds the camera and its PostProcessVolume, puts a
 * copy of the profile on the volume and caches each effect setting so later code changes them per
 * instance. Depth of field is fed from FocalCameraPTW data, and when autofocus is on, Update
 * raycasts forward and tweens the focus distance to the hit with LeanTween. EnterPlayMode saves
 * several effect states and ExitPlayMode restores them, so EnterPlayMode must run first.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using System.Text;
using LuxWater;
using Plawius;
using ProBuilder2.Common;

public class PostProcessVolumePTW : MonoBehaviour
{
    /// <summary>
    /// Tween para el autofocus de la camara
    /// </summary>
    public LTDescr Autofocuslean;
    /// <summary>
    /// Es la camara que es controlada por este volume
    /// </summary>
    public Camera Camara;
    /// <summary>
    /// Secondary cameras never get depth of field or autofocus; both DepthOfFieldToCamera and
    /// AutofocusUpdate check this flag.
    /// </summary>
    public bool EsCamaraSecundaria = false;

    PostProcessVolume PostProcessVolume;
    public UnityEngine.Rendering.PostProcessing.ScreenSpaceReflections ScreenSpaceReflections;
    public bool ScreenSpaceReflectionsEnabled0;
    public Plawius.SSREffect SSREffect;
    public ChromaticAberration ChromaticAberration;
    public bool ChromaticAberration0;
    public LeanTweenType LeanTweenTypeAutofocus = LeanTweenType.easeInOutElastic;
    public LuxWater.LuxWater_PlanarReflection Water_Mar;

    public UnityEngine.Rendering.PostProcessing.Bloom Bloom;
    public FloatParameter BloomDity0;

    public UnityEngine.Rendering.PostProcessing.DepthOfField DepthOfField;
    public bool Autofocus = false;
    public bool AnimandoAutoFocos = false;
    public float VelocidadAutofocos = 1;
    public UnityEngine.Rendering.PostProcessing.MotionBlur MotionBlur;
    public UnityEngine.Rendering.PostProcessing.Grain Grain;
    public UnityEngine.Rendering.PostProcessing.Vignette Vignette;
    public bool Vignette0;
    public UnityEngine.Rendering.PostProcessing.AmbientOcclusion AmbientOcclusion;
    public bool AmbientOcclusion0;
    public UnityEngine.Rendering.PostProcessing.ColorGrading ColorGrading;
    public UnityEngine.Rendering.PostProcessing.AutoExposure AutoExposure;
    public UnityEngine.Rendering.PostProcessing.PostProcessLayer PostProcessLayer;

    /// <summary>
    /// ToXML writes this effect out when it is set. FromXML applies a loaded effect to the camera
    /// without assigning it here.
    /// </summary>
    internal FXPTW FXPTWActivo;

    public delegate void ValorCambiadoDelegado(float valor);
    public event ValorCambiadoDelegado AutoFocosCambiado;

    public void Awake()
    {
        Camara = GetComponentInChildren<Camera>(true);
        PostProcessVolume = Camara.GetComponentInChildren<PostProcessVolume>(true);
        // The volume gets an instantiated copy of its profile, so the GetSetting lookups below and
        // every later change touch only this volume's profile, not the shared asset.
        PostProcessVolume.profile = Instantiate(PostProcessVolume.profile);
        ScreenSpaceReflections = PostProcessVolume.profile.GetSetting<UnityEngine.Rendering.PostProcessing.ScreenSpaceReflections>();
        SSREffect = GetComponentInChildren<SSREffect>(true);
        ChromaticAberration = PostProcessVolume.profile.GetSetting<UnityEngine.Rendering.PostProcessing.ChromaticAberration>();
        Bloom = PostProcessVolume.profile.GetSetting<UnityEngine.Rendering.PostProcessing.Bloom>();
        DepthOfField = PostProcessVolume.profile.GetSetting<UnityEngine.Rendering.PostProcessing.DepthOfField>();
        MotionBlur = PostProcessVolume.profile.GetSetting<UnityEngine.Rendering.PostProcessing.MotionBlur>();
        Grain = PostProcessVolume.profile.GetSetting<UnityEngine.Rendering.PostProcessing.Grain>();
        Vignette = PostProcessVolume.profile.GetSetting<UnityEngine.Rendering.PostProcessing.Vignette>();
        AmbientOcclusion = PostProcessVolume.profile.GetSetting<UnityEngine.Rendering.PostProcessing.AmbientOcclusion>();
        ColorGrading = PostProcessVolume.profile.GetSetting<UnityEngine.Rendering.PostProcessing.ColorGrading>();
        AutoExposure = PostProcessVolume.profile.GetSetting<UnityEngine.Rendering.PostProcessing.AutoExposure>();
        PostProcessLayer = GetComponentInChildren<PostProcessLayer>(true);
    }

    public bool Activo
    {
        get
        {
            return PostProcessVolume.enabled;
        }

        // The layer is first set to the opposite value and then to the requested one. Even when it
        // already held that value, Unity runs its disable and enable callbacks, and it always ends
        // matching the volume.
        internal set
        {
            PostProcessVolume.enabled = value;
            PostProcessLayer.enabled = !value;
            PostProcessLayer.enabled = value;

        }
    }

    public void Reset()
    {
        this.PostProcessVolume.sharedProfile.isDirty = true;
    }

    public StringBuilder ToXML()
    {
        PTW_XML XMLreturn = new PTW_XML();
        if (FXPTWActivo != null)
            XMLreturn.XML.Append(FXPTWActivo.ToXML());
        else
            XMLreturn.CrearNodo("FXPTW", "", true);
        XMLreturn.XML.Append(DepthOfField_ToXML());
        return XMLreturn.CrearNodoFinal("PostPPTW", XMLreturn.XML);
    }

    /// <summary>
    ///  Cargar Todos los valores del PPTW guardados en el xml 
    /// </summary>
    /// <param name="xml"></param>
    public void FromXML(string xml)
    {
        PTW_XML XMLParsed = new PTW_XML(xml);
        string NodoFX = XMLParsed.Nodo("FXPTW", "", "0", true, false);
        // Only a result other than "0" is parsed and applied to the camera; otherwise the camera's
        // current effect is left as it is.
        if (NodoFX != "0")
        {
            FXPTW FXPTW = new FXPTW();
            FXPTW.FromXML(NodoFX);
            FXPTW.ToCamera(Camara);


        }
        DepthOfField_FromXML(XMLParsed.NodotoStringBuilder("FocalCamera", "", "0", true, false));
    }

    private string DepthOfField_ToXML()
    {
        PTW_XML XMLreturn = new PTW_XML();
        FocalCameraPTW FocalCameraPTW = new FocalCameraPTW(null);
        FocalCameraPTW.FromCamera(Camara);
        return FocalCameraPTW.ToXML().ToString();
    }

    private void DepthOfField_FromXML(StringBuilder xml)
    {
        PTW_XML XMLreturn = new PTW_XML();
        FocalCameraPTW FocalCameraPTW = new FocalCameraPTW(null);
        FocalCameraPTW.FromXML(xml);
        FocalCameraPTW.ToCamera(Camara);
    }



    internal void DepthOfFieldToCamera(FocalCameraPTW focalCamera)
    {
        // Depth of field is active only for a main camera whose focal data enables it.
        DepthOfField.active = focalCamera.enabled && !EsCamaraSecundaria;
        // && binds before ||, so this reads Activo || (DepthOfField.active && quality != 0). The
        // volume can be switched on here but never off, and a quality of 0 keeps it from turning
        // on.
        Activo = Activo || DepthOfField.active && helperPTW.CalidadGrafica != 0;
        if (Activo)
        {
            DepthOfField.focusDistance.value = focalCamera.focusDistance;
            DepthOfField.aperture.value = focalCamera.aperture;
            DepthOfField.focalLength.value = focalCamera.focalLength;
            Autofocus = focalCamera.AutoFocus;
            // The speed becomes the autofocus tween duration in seconds: a SpeedFocus of 4 gives
            // 0.5 s, and a higher speed gives a shorter glide.
            VelocidadAutofocos = 2 / focalCamera.SpeedFocus;


        }
    }

    public void Update()
    {
        AutofocusUpdate();
    }

    public void AutofocusUpdate()
    {
        // No new raycast is made while a focus tween is running, so the current glide finishes
        // before the target is measured again.
        if (!EsCamaraSecundaria && Autofocus && !AnimandoAutoFocos)
        {
            Ray ray = new Ray(Camara.transform.position, Camara.transform.forward);
            RaycastHit hit;
            // The ray goes straight ahead from the camera with unlimited length; when nothing is
            // hit, the focus distance stays where it is.
            if (Physics.Raycast(Camara.transform.position, Camara.transform.forward, out hit))
            {
                // Any earlier tween is cancelled. Focus then glides from its current distance to
                // the hit distance over VelocidadAutofocos seconds with the chosen easing.
                if (Autofocuslean != null)
                    Autofocuslean.cancel();
                Autofocuslean = LeanTween.value(gameObject
                    , UpdatefocusDistance
                    , DepthOfField.focusDistance.value
                    , hit.distance
                    , VelocidadAutofocos)
                    .setEase(LeanTweenTypeAutofocus)
                    .setOnComplete(FinFocusDistance);
            }

        }

    }

    public void UpdatefocusDistance(float valor)
    {
        // This runs on every tween step. Setting the flag here blocks new raycasts until
        // FinFocusDistance clears it at the end.
        AnimandoAutoFocos = true;
        DepthOfField.focusDistance.value = valor;
        AutoFocosCambiado?.Invoke(valor);
    }

    public void FinFocusDistance()
    {
        AnimandoAutoFocos = false;
    }

    internal void ExitPlayMode()
    {
        ScreenSpaceReflections.active = ScreenSpaceReflectionsEnabled0;
        SSREffect.enabled = ScreenSpaceReflectionsEnabled0;
        AmbientOcclusion.active = AmbientOcclusion0;
        ChromaticAberration.active= ChromaticAberration0;
        Vignette.active = Vignette0;
        Bloom.dirtIntensity = BloomDity0;
    }

    internal void EnterPlayMode()
    {
        ScreenSpaceReflectionsEnabled0 = ScreenSpaceReflections.active;
        AmbientOcclusion0 = AmbientOcclusion.active;
        ChromaticAberration0 = ChromaticAberration.active;
        BloomDity0 = Bloom.dirtIntensity;
        Vignette0 = Vignette.active;
        // Under VR these effects are switched off and bloom dirt gets a new parameter set to 0.
        // ExitPlayMode later assigns the saved parameter object back.
        if (HelperCache.VRActiva)
        {
            ScreenSpaceReflections.active = false;
            SSREffect.enabled = false;
            AmbientOcclusion.active = false;
            ChromaticAberration.active = false;
            Vignette.active = false;
            FloatParameter Valor0=new FloatParameter();
            Valor0.value = 0;
            Bloom.dirtIntensity = Valor0;

        }
    }
}
