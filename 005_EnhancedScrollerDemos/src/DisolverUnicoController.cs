/*
 * Component on each single dissolver object. Awake makes sure a MeshFilter and MeshRenderer exist
 * and registers the object with a shared dissolver controller; OnDestroy unregisters it. Setting
 * Tipo swaps in the shared controller's mesh for the chosen shape and hides the renderer.
 * LateUpdate draws an immediate-mode gizmo of the shape. The XML and AplicarTo paths carry an
 * enabled flag that turns the dissolve masks on or off.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class DisolverUnicoController : ControllerAssets
{
    public MeshFilter MF;
    public MeshRenderer MR;
    public ControllerDisolversPTW ControllerDisolversPTW_StandarAssets;
    public Transform T;



    /// <summary>
    /// Starts at nulo, so the first real shape assignment always passes the equality check in the
    /// setter.
    /// </summary>
    public DisolveShaderType _Tipo= DisolveShaderType.nulo;
    public DisolveShaderType Tipo {
        get { return _Tipo; }
        set {
            // Repeating the same type returns at once. Awake runs first when needed so that MF and
            // MR exist before they are used.
            if (_Tipo ==value)return;
            if (!Inicializado)Awake();
            _Tipo = value;
            switch (value) {
                // All leaves mesh and renderer as they are; Multi keeps the mesh but still hides
                // the renderer.
                case DisolveShaderType.All:
                    break;
                case DisolveShaderType.Sphere:
                    MF.sharedMesh = helperPTW.MaterialesyShaders.DisolversController.DameMesh(value);
                    MR.enabled = false;
                    break;
                case DisolveShaderType.Plane:
                    MF.sharedMesh = helperPTW.MaterialesyShaders.DisolversController.DameMesh(value);
                    MR.enabled = false;
                    break;
                case DisolveShaderType.Box:
                    MF.sharedMesh = helperPTW.MaterialesyShaders.DisolversController.DameMesh(value);
                    MR.enabled = false;
                    break;
                case DisolveShaderType.Cilinder:
                    MF.sharedMesh = helperPTW.MaterialesyShaders.DisolversController.DameMesh(value);
                    MR.enabled = false;
                    break;
                case DisolveShaderType.Cone:
                    MF.sharedMesh = helperPTW.MaterialesyShaders.DisolversController.DameMesh(value);
                    MR.enabled = false;
                    break;
                case DisolveShaderType.Multi:
                    MR.enabled = false;
                    break;
            }

        }
    }

    public DisolversPropiedadUnico anterior = new DisolversPropiedadUnico(null, false, null);
    /// <summary>
    /// Multiplies localScale.y into the cylinder gizmo's height; for example, a y scale of 2 with
    /// the default of 3 draws a height of 6.
    /// </summary>
    public float MultiplicadorCilinder = 3;
    public Color ColorGizmo = new Color(0, 1, 0, 0.1f);
    public Color ColorGizmoSolid = new Color(0, 1, 0, 0.05f);

    private void LateUpdate() {

        // Set every frame before the early return, so the asset is flagged as having a gizmo even
        // while the gizmo is hidden or a presentation plays.
        Asset.TieneGizmo3D = true;
        if(HelperCache.IsPlayingPresentacion|| !Asset.VisibleGizmo3D)
            return;
        switch (_Tipo) {
            case DisolveShaderType.All:
                break;
            case DisolveShaderType.Sphere:
                // Radius is half the x scale, so an x scale of 4 draws a radius of 2; y and z
                // scale are not used.
                IMDraw.Sphere3D(T.position, T.localScale.x * 0.5f, ColorGizmoSolid);
                IMDraw.WireSphere3D(T.position, T.localScale.x * 0.5f, ColorGizmo);

                break;
            case DisolveShaderType.Plane:
                // Drawn at a fixed 10 by 10 size whatever the object's scale.
                IMDraw.Quad3D(T.position, T.rotation, 10, 10, IMDrawAxis.Y, ColorGizmoSolid);
                IMDraw.Grid3D(T.position, T.rotation, 10, 10,10, 10, ColorGizmo);

                break;
            case DisolveShaderType.Box:
                // The mesh's bounds are in its local space, while Box3D uses the transform's world
                // position and scale.
                IMDraw.Bounds(MF.sharedMesh.bounds,ColorGizmo);
                var localScale = T.localScale;
                IMDraw.Box3D(T.position, gameObject.transform.rotation, localScale, ColorGizmoSolid);

                
                break;
            case DisolveShaderType.Cilinder:
                var Posi = T.position;
                var direction = T.up;
                float radio = T.localScale.x * 0.5f;
                float Height = T.localScale.y * MultiplicadorCilinder;
                // Uses localRotation together with the world position, while the other shapes use
                // world rotation.
                IMDraw.Capsule3D(Posi, T.localRotation, Height, radio, IMDrawAxis.Y, ColorGizmoSolid);
                IMDraw.WireCapsule3D(Posi, T.localRotation, Height, radio, IMDrawAxis.Y, ColorGizmo);

                break;
            case DisolveShaderType.Cone:
                break;
            case DisolveShaderType.Multi:
                break;
        }
    }

    public override StringBuilder ToXML_Especifico() {
        var xml = new PTW_XML();
        // The property is built from the asset's current state and wrapped in a DisolverU node,
        // the same node name that FromXML_Especifico reads back.
        var DisolversPropiedadUnico = new DisolversPropiedadUnico(this.Asset.GameObject, false, null);
        DisolversPropiedadUnico.FromAsset(this.Asset);
        xml.CrearNodo("", DisolversPropiedadUnico.ToXML(), true);
        return xml.CrearNodoFinal("DisolverU", xml.XML);
    }

 

    public override void FromXML_Especifico(StringBuilder xml) {
        var PTW_XML = new PTW_XML(xml);

        var DisolversPropiedadUnico = new DisolversPropiedadUnico(this.Asset.GameObject,false,null);
        DisolversPropiedadUnico.FromXML(PTW_XML.NodotoStringBuilder("DisolverU"));
        // Passes a null path; if the loaded values equal the last applied ones, AplicarTo does
        // nothing.
        AplicarTo(DisolversPropiedadUnico, null);
    }


    public override void ClearValoresFormulario() {
        base.ClearValoresFormulario();
    }



    public override void AplicarTo(PropiedadObjetoPTW PropiedadObjetoPTW, PathGameObject Path) {
        if (PropiedadObjetoPTW.TipoPropiedadObjeto == TipoPropiedadObjeto.DisolverUnico) {
            var DisolverUnico = (DisolversPropiedadUnico)PropiedadObjetoPTW;
            // Only a change from the last applied property, kept as a clone in anterior, reaches
            // the base class and the mask controllers.
            if (!DisolverUnico.Esigual(anterior)) {
                anterior = DisolverUnico.Clone();
                base.AplicarTo(PropiedadObjetoPTW, Path);
                enabled = DisolverUnico.enabled;
                if (!enabled)
                {
                    // When disabled, every mask controller handled by ActivarController is
                    // switched off whatever the type. When enabled, the controller's current type
                    // is switched back on.
                    helperPTW.MaterialesyShadersController.ControllerDisolver.ActivarController(false, DisolveShaderType.All);
                }
                else
                {
                    helperPTW.MaterialesyShadersController.ControllerDisolver.ActivarController(true);
                }
            }
        }
    }

    public override bool CopyEsPecificoTo(ControllerAssets Destino) {
        return base.CopyEsPecificoTo(Destino);
    }


    public void FromAsset(DisolversPropiedadUnico Prop) {
        Prop.enabled = this.enabled;
    }

    public override void Show_Object() {
        base.Show_Object();
    }
    public override void PostClonado() {
        base.PostClonado();
    }

    public override void Awake() {
        // Tipo can call Awake before Unity does. Registration happens inside this guard, and Add
        // accepts duplicates.
        if (!Inicializado) {
            base.Awake();
            MF = this.GetComponent<MeshFilter>();
            T = gameObject.transform;


            // When the MeshFilter is missing, a renderer is added with it. The GetComponent that
            // follows re-reads MR either way and adds a renderer only if none is found.
            if (MF == null) {
                MF = gameObject.AddComponent<MeshFilter>();
                MR = gameObject.AddComponent<MeshRenderer>();



            }
            MR = gameObject.GetComponent<MeshRenderer>();
            if (MR.IsNull()) {
                MR = gameObject.AddComponent<MeshRenderer>();

            }

            helperPTW.CintaMain_MeshEditor.MaterialesyShaders.DisolversController.Add(gameObject);



            ; }

    }
    void OnDestroy() {
        // Unregistering refreshes the slots and on/off state of the remaining dissolvers; Remove
        // drops any exception it hits.
        helperPTW.CintaMain_MeshEditor.MaterialesyShaders.DisolversController.Remove(gameObject);
    }

}
