/*
 * Drives a scene light together with its visible marker mesh, a ProFlare and an Aura light, and
 * keeps them consistent with a LuzSubkeyPTW property object. Awake builds these parts and a Target
 * child pair, but only once ObjetoLuz exists. AplicarTo pushes a subkey's values onto the light,
 * marker material, flare and aura, and ToSubkey reads them back. Two FloatInterpolerPTW instances
 * also drive intensity and range; their callbacks write the light and rescale the flare from
 * MultiplicadorScale0. XML save and load go through the subkey, and LateUpdate draws a spot cone
 * or point spheres while the 3D gizmo is visible.
 */
using System.Text;
using PorralCore;
using UnityEngine;

public class LucesPTWController : ControllerAssets
{
    /// <summary>
    /// Interpolator whose Interpolado callback writes Light.intensity; it is created or rewired in
    /// CrearPropieadesAsincronas and filled from a subkey in AplicarTo.
    /// </summary>
    public FloatInterpolerPTW A_Intensity;
    /// <summary>
    /// Interpolator whose Interpolado callback writes Light.range; it is set up the same way as
    /// A_Intensity.
    /// </summary>
    public FloatInterpolerPTW A_Range;
    /// <summary>
    /// Material del objeto luz visible claxo. Controla el emissionColor suave de la luz y el color principal.
    /// </summary>
    public Material LucesPTWMaterial;
    /// <summary>
    /// Cached shader property ID for _EmissionColor, resolved in Awake and used for every emission
    /// write to LucesPTWMaterial.
    /// </summary>
    int EmissionColorID;
    /// <summary>
    /// Cached shader property ID for _Color, resolved in Awake; ToSubkey reads the marker colour
    /// back through it.
    /// </summary>
    int ColorID;
    /// <summary>
    /// Luz de la escena
    /// </summary>
    public Light Light;
    /// <summary>
    /// Objeto visualizable que que emite la luz que facilita la selección de la luz.
    /// </summary>
    public MeshRenderer MR;
    /// <summary>
    /// Proflare unity que se encadena a la luz.
    /// </summary>
    public ProFlare Proflare;
    /// <summary>
    /// Aura2 de vacuum. Se encadena a la luz
    /// </summary>
    public Aura2API.AuraLight Aura;
    /// <summary>
    /// Propiedades de la luz PTW. Contienen datos extra, Aura y Animaciones.
    /// </summary>
    public LuzSubkeyPTW luzPTWsubkey;
    /// <summary>
    /// Origin for the gizmos, set to this object's transform in Awake; its local Z scale divides
    /// the range when Target is placed.
    /// </summary>
    public Transform ObjetoTransformada;
    /// <summary>
    /// Child of the TargetNormal node created in Awake; LateUpdate moves it along local Z to the
    /// end of the light's range.
    /// </summary>
    public Transform Target;
    [HideInInspector]
    public bool DibujarFrustrum = true;
    /// <summary>
    /// Awake does nothing until this is assigned, so it must be set before Awake for the light to
    /// be built.
    /// </summary>
    internal GameObject ObjetoLuz;


    /// <summary>
    /// Luz PTW, gestiona los culling de la luz, asi como el toggle de los efectos extra y las sombras en tiempo de ejecucion.
    /// </summary>
    public LucesPTW LuzPTW
    {
        get
        {
            // Creates the LucesPTW wrapper on first access, going through the setter so Awake and
            // the shadow flag run, and registers it with the mesh editor.
            if (_LuzPTW == null)
            {
                LucesPTW nuevaLuz = new LucesPTW(Light, DrawPoligonPTW_Controller);
                LuzPTW = nuevaLuz;
                helperPTW.CintaMain_MeshEditor.AddLuz(nuevaLuz);
            }
            return _LuzPTW;
        }
        set
        {
            // Makes sure the components exist before the wrapper is stored.
            if (!Inicializado)
            {
                Awake();
            }
            _LuzPTW = value;
            // With no subkey, shadows default to always visible.
            _LuzPTW.SombrasSiempreVisibles = luzPTWsubkey == null || luzPTWsubkey.SombrasSiempreVisibles;
        }
    }
    LucesPTW _LuzPTW;
    /// <summary>
    /// Flare scale read from the ProFlare right after a subkey is applied or read back; the
    /// callbacks multiply this base by the current intensity, so repeated updates don't compound.
    /// </summary>
    float MultiplicadorScale0;

    /// <summary>
    /// After cloning, rebuilds the data objects and the 2D gizmo; when both exist, the marker
    /// material is taken from the renderer so colour writes go to that renderer's material.
    /// </summary>
    public override void PostClonado()
    {
        base.PostClonado();
        CrearObjetosdeDatos();
        CrearCanvasGizmoController(Asset, Gizmos2DType.Luz);
        if (MR != null && LucesPTWMaterial != null)
        {
            LucesPTWMaterial = MR.material;
            MR.material = LucesPTWMaterial;
        }
    }
    /// <summary>
    /// Reads the wrapper without creating it; it is true while no wrapper exists yet.
    /// </summary>
    public bool SombrasSiempreVisibles => _LuzPTW == null || _LuzPTW.SombrasSiempreVisibles;
    /// <summary>
    /// With no subkey, the marker defaults to shown.
    /// </summary>
    public bool VerPuntodeLuz => luzPTWsubkey == null || luzPTWsubkey.VerPuntodeLuz;

    /// <summary>
    /// These overrides let the base handle each state change first, then forward it to the 2D
    /// gizmo.
    /// </summary>
    public override void BloquearObjetoSeleccion(bool valor)
    {
        base.BloquearObjetoSeleccion(valor);
        CanvasGizmos2DController.BloquearObjetoSeleccion(valor);
    }
    public override void SetVisible(bool valor)
    {
        base.SetVisible(valor);
        CanvasGizmos2DController.Visible(valor);
    }
    public override void EnterPlayMode()
    {
        base.EnterPlayMode();
        CanvasGizmos2DController.EnterPlayMode();
    }
    public override void ExitPlayMode()
    {
        base.ExitPlayMode();
        CanvasGizmos2DController.ExitPlayMode();
    }

    public override void Start()
    {
        // Sets the light layer on the Light's own object; Awake sets it on ObjetoLuz.
        Light.gameObject.layer = LayersPTW.LayerLuz;
    }
    public override void Awake()
    {
        // Guarded by ObjetoLuz and Inicializado, so an early call does nothing and the LuzPTW
        // setter and FromXML_Especifico can call it again later.
        if (ObjetoLuz != null && !Inicializado)
        {
            base.Awake();
            Light = GetComponentInChildren<Light>(true);
            /// Al instanciar en prefab anidados no se le queda el layer de luz a los prefab, 
            /// por alguna razon unity no iguala en este caso el layer del Prefab Root,
            /// por ello es necesario ponerlo con un script despues de instanciar.
            ObjetoLuz.gameObject.layer = LayersPTW.LayerLuz;
            /// El cullingMask facilita que se pueda ver cuando debe afectar a la geometria y cuando no.
            Light.cullingMask = (int)helperPTW.CintaMain_MeshEditor.LayersAfectadosporlasLuces;
            // The marker takes the light material and is named Luz; LucesPTWMaterial keeps what
            // MR.material returns, for later colour writes.
            MR = ObjetoLuz.GetComponentInChildren<MeshRenderer>();
            MR.material = helperPTW.MaterialesyShaders.LucesPTWMaterial;
            MR.material.name = "Luz";
            EmissionColorID = Shader.PropertyToID("_EmissionColor");
            ColorID = Shader.PropertyToID("_Color");
            LucesPTWMaterial = MR.material;
            // A ProFlare is obtained under this transform and an AuraLight component is added
            // here, so AplicarTo and ToSubkey have both to work on.
            Proflare = helperPTW.MaterialesyShaders.DameProflate(0, gameObject.transform);
            Aura = gameObject.AddComponent<Aura2API.AuraLight>();
            // The subkey and interpolators are created before the target pair.
            CrearObjetosdeDatos();
            ObjetoTransformada = gameObject.transform;
            // TargetNormal is turned 180° about Y, with Target nested at its origin, so a negative
            // local Z on Target points along this object's forward.
            GameObject Ygameobject = new GameObject("TargetNormal");
            Ygameobject.transform.SetParent(ObjetoTransformada.transform);
            Ygameobject.transform.localPosition = Vector3.zero;
            Ygameobject.transform.localEulerAngles = Vector3.up * 180;
            Ygameobject.transform.localScale = Vector3.one;
            GameObject Zgameobject = new GameObject("Target");
            Zgameobject.transform.SetParent(Ygameobject.transform);
            Zgameobject.transform.localPosition = Vector3.zero;
            Zgameobject.transform.localEulerAngles = Vector3.zero;
            Target = Zgameobject.transform;
        }
    }
    public void CrearObjetosdeDatos()
    {
            // Always replaces the subkey and its Aura data with fresh objects, then ensures both
            // interpolators exist and are subscribed.
            luzPTWsubkey = new LuzSubkeyPTW(gameObject, true);
            luzPTWsubkey.AuraPTW = new AuraPTW();
        CrearPropieadesAsincronas();
    }

    public override StringBuilder ToXML_Especifico()
    {
        // Copies the live aura settings into the subkey first so the saved XML matches the scene;
        // the result is wrapped in an LPTWC node.
        luzPTWsubkey.AuraPTW.FromLuz(Aura);
        PTW_XML Final_XML = new PTW_XML(luzPTWsubkey.Especifico_ToXML());
        return Final_XML.CrearNodoFinal("LPTWC", Final_XML.XML);
    }

    public override void FromXML_Especifico(StringBuilder xml)
    {
        if (!Inicializado)
        {
            Awake();
        }
        // Disabling stops LateUpdate gizmo drawing until AssetSeleccionado enables it again.
        enabled = false;

        string nodeLPTW = new PTW_XML(xml).Nodo("LSPTW");
        // A missing LSPTW node leaves the current settings untouched.
        if (nodeLPTW != "")
        {
            luzPTWsubkey.Especifico_FromXML(nodeLPTW);
            AplicarTo(luzPTWsubkey);
        }
    }

    public void DisposePropiedadesAsincronas()
    {
        A_Intensity.Dispose();
        A_Range.Dispose();
    }

    public void CrearPropieadesAsincronas()
    {
        // Each interpolator is created and subscribed when absent; an existing one without a
        // handler gets a new ID and is then subscribed, and one that already has a handler is left
        // as is.
        if (A_Intensity == null)
        {
            A_Intensity = new FloatInterpolerPTW();
            A_Intensity.Interpolado += A_Intensity_Interpolado;
        }
        else if (!A_Intensity.InterpoladoAsignado)
        {
            A_Intensity.newID();
            A_Intensity.Interpolado += A_Intensity_Interpolado;
        }

        if (A_Range == null)
        {
            A_Range = new FloatInterpolerPTW();
            A_Range.Interpolado += A_Range_Interpolado;
        }
        else if (!A_Range.InterpoladoAsignado)
        {
            A_Range.newID();
            A_Range.Interpolado += A_Range_Interpolado;
        }
    }

    private void A_Intensity_Interpolado(float valor)
    {
        Light.intensity = valor;
        // Flare scale is recomputed from the captured base, so the flare size tracks each
        // intensity step.
        UpdatePloflare(MultiplicadorScale0);

        if (MR.enabled)
        {
            // The marker colour follows the light colour, with alpha raised by intensity:
            // intensity 2 gives 1 + 2 * 0.25 = 1.5. It is skipped while the marker is hidden.
            Color color = Light.color;
            color.a = 1 + (Light.intensity * 0.25f); //se le suma Emisivo a la luz en funcion de la intensidad
            LucesPTWMaterial.SetColor(EmissionColorID, color);
            LucesPTWMaterial.SetColor(ColorID, color);
        }
    }



    private void A_Range_Interpolado(float valor)
    {
        // A range change also refreshes the flare's tint and scale, though that scale depends only
        // on intensity.
        Light.range = valor;
        UpdatePloflare(MultiplicadorScale0);
    }


    private void LateUpdate()
    {
        // Marks the gizmo as present each frame; drawing runs only while the component is enabled,
        // which selection controls.
        Asset.TieneGizmo3D = true;
        if (Asset.VisibleGizmo3D)
        {
            if (Light.type == LightType.Spot)
            {
                if (Target != null)
                {
                    float Range = Light.range;
                    // The cone's radius argument grows with spot angle and range: a 60° spot at
                    // range 10 gives 60 * 0.1 * 0.175 * 10 = 10.5.
                    float Angulo = Light.spotAngle * 0.1f * 0.175f * Range;
                    // Dividing by the local Z scale cancels it, so Target sits Range world units
                    // out; range 10 with scale 2 gives local -5.
                    Target.localPosition = new Vector3(0, 0, -Range / ObjetoTransformada.localScale.z);
                    IMDraw.Cone3D(Target.position, Target.rotation, Range, Angulo, IMDrawAxis.Z, new Color(0, 1, 0, 0.05f));
                    IMDraw.WireCone3D(Target.position, Target.rotation, Range, Angulo, IMDrawAxis.Z, Color.green);
                }
            }

            if (Light.type == LightType.Point)
            {
                var Range = Light.range;
                if (Target != null)
                {
                    Target.localPosition = new Vector3(0, 0, -Range / ObjetoTransformada.localScale.z);
                    // The inner sphere uses intensity as its radius; the outer one uses the range.
                    IMDraw.Sphere3D(ObjetoTransformada.position, Light.intensity, new Color(0, 1, 0, 0.05f));
                    IMDraw.WireSphere3D(ObjetoTransformada.position, Light.intensity, Color.green);
                    IMDraw.Sphere3D(ObjetoTransformada.position, Light.range, new Color(1, 1, 0, 0.05f));
                    IMDraw.WireSphere3D(ObjetoTransformada.position, Light.range, new Color(1, 1, 0, 1));
                }
            }
        }
    }

    public override void AssetDeseleccionado()
    {
        base.AssetDeseleccionado();
        enabled = false;
        // Reading LuzPTW here creates and registers the wrapper if it doesn't exist yet.
        LuzPTW.Seleccionada = false;
    }

    public override void AssetSeleccionado()
    {
        base.AssetSeleccionado();
        enabled = true;
        LuzPTW.Seleccionada = true;
    }

    public override void Dispose()
    {
        // Releases both interpolators, then the 2D gizmo controller when one exists.
        DisposePropiedadesAsincronas();

        if (CanvasGizmos2DController != null)
        {
            CanvasGizmos2DController.Dispose();
        }
    }

    public override void DELAsset(AssetBase Asset, out bool Cancel)
    {
        base.DELAsset(Asset, out Cancel);
        // Disposes after the base deletion, whatever value Cancel comes back with.
        Dispose();
    }

    public void FromHisLight()
    {
        FromOtherLigth(Light);
    }

    public void FromOtherLigth(Light Luz)
    {
        // Builds a temporary subkey from the given light and resets its extra properties from it;
        // AplicarTo then makes it the stored subkey.
        LuzSubkeyPTW luzSubkeyPTW = new LuzSubkeyPTW(Luz.gameObject, false);
        luzSubkeyPTW.FromLight(Luz);
        luzSubkeyPTW.ResetPropiedadesExtra(Luz);
        AplicarTo(luzSubkeyPTW);
    }

    public override void AplicarTo(PropiedadObjetoPTW luzPTW1)
    {
        // The cast throws for any other PropiedadObjetoPTW type; the applied subkey becomes
        // luzPTWsubkey, so later saves use it.
        LuzSubkeyPTW LuzPTW = (LuzSubkeyPTW)luzPTW1;
        luzPTWsubkey = LuzPTW;
        Light.enabled = LuzPTW.enabled;
        MR.enabled = LuzPTW.VerPuntodeLuz;
        if (LuzPTW.VerPuntodeLuz)
        {
            // Marker colour is the subkey colour at half the intensity through HDRIntensidad.
            Color color = LuzPTW.color.HDRIntensidad(LuzPTW.intensity * 0.5f, true);
            LucesPTWMaterial.SetColor(EmissionColorID, color);
            LucesPTWMaterial.SetColor(ColorID, color);
        }
        LuzPTW.toLight(Light);
        // The flare is set from the subkey first, and its MultiplicadorScale then becomes the base
        // that intensity multiplies.
        LuzPTW.toProFlare(ref Proflare);
        MultiplicadorScale0 = Proflare.MultiplicadorScale;
        UpdatePloflare(MultiplicadorScale0);
        // Interpolator contents are copied into this controller's existing instances.
        A_Intensity.CopyFrom(LuzPTW.A_Intensity);
        A_Range.CopyFrom(LuzPTW.A_Range);
        LuzPTW.AuraPTW.Aplicar(Aura, Light.type);
        // The shadow flag only reaches an existing wrapper; a wrapper created later takes it from
        // luzPTWsubkey in the setter.
        if (_LuzPTW != null)
        {
            _LuzPTW.SombrasSiempreVisibles = LuzPTW.SombrasSiempreVisibles;
        }
    }
    internal void ToSubkey(LuzSubkeyPTW luzSubkeyPTW)
    {
        // Inverse of AplicarTo: fills the given subkey from the live light, marker, flare,
        // interpolators and aura.
        luzSubkeyPTW.enabled = Light.enabled;
        luzSubkeyPTW.VerPuntodeLuz = MR.enabled;
        luzSubkeyPTW.color = LucesPTWMaterial.GetColor(ColorID);
        luzSubkeyPTW.FromLight(Light);
        luzSubkeyPTW.FromProFlare(Proflare);
        // Here the base is taken from MultiplicadorScale, as in AplicarTo, so intensity is applied
        // only once.
        MultiplicadorScale0 = Proflare.MultiplicadorScale;
        UpdatePloflare(MultiplicadorScale0);
        luzSubkeyPTW.A_Intensity.CopyFrom(A_Intensity);
        luzSubkeyPTW.A_Range.CopyFrom(A_Range);
        luzSubkeyPTW.AuraPTW.FromAura(Aura);
        if (_LuzPTW != null)
        {
            luzSubkeyPTW.SombrasSiempreVisibles = _LuzPTW.SombrasSiempreVisibles;
        }
    }

    private void UpdatePloflare(float MultiplicadorScale0)
    {
        // Flare size is the base times intensity, e.g. 0.5 * 4 = 2, and its tint follows the light
        // colour.
        Proflare.GlobalScale = MultiplicadorScale0 * Light.intensity;
        Proflare.GlobalTintColor = Light.color;
    }

    public override void CrearCanvasGizmoController(AssetBase Asset, Gizmos2DType tipo)
    {
        base.CrearCanvasGizmoController(Asset, tipo);
    }
}
