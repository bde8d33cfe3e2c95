/*
 * Keeps one shared list of dissolve materials and a set of dissolver objects in step with nine
 * cutout, edge and mask controllers. Materials enter through AddMaterialDisolve and leave through
 * DelMaterialDisolve or CloseEscena. Each of these changes pushes the list to every controller
 * with ToControllers, which then reassigns the dissolver slots. Dissolver objects come and go
 * through Add and Remove, which refill the box, cylinder, sphere and plane slots and let the
 * active path's Disolvers property decide from the object count whether masks are on. The
 * intensity, edge colour and edge width setters copy their value into every material, and the
 * chosen shape type decides which mask controller ActivarController enables.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using AdvancedDissolve_Example;
using System.Runtime.CompilerServices;
using I2.Loc;

public class ControllerDisolversPTW : MonoBehaviour
{
    public List<Material> MaterialesVariants = new List<Material>();
    /// <summary>
    /// Materials under dissolve control. Controllers never read this list directly; ToControllers
    /// hands them an array built from it, so edits here reach them only after that call.
    /// </summary>
    public List<Material2MaterialDisolver> Materiales = new List<Material2MaterialDisolver>();
    /// <summary>
    /// Dissolver objects in the order they were added. The index decides the numbered slot: index 0
    /// fills box1, cylinder1, sphere1 and plane1, index 1 fills the slots numbered 2, and so on.
    /// </summary>
    public List<GameObject> DisolversUnicos = new List<GameObject>();
    /// <summary>
    /// Indexed by the integer value of DisolveShaderType in DameMesh, so the list order must follow
    /// the enum order.
    /// </summary>
    public List<Mesh> MallasDisolvers = new List<Mesh>();


    /// <summary>
    /// Last value sent to the materials. The setter pushes it to each current entry in Materiales;
    /// a material added later through AddMaterialDisolve does not receive it until the property is
    /// set again.
    /// </summary>
    private float _intensity = 10f;
    public float intensity {
        get { return _intensity; }
        set {
            _intensity = value;
            int nummateriales = Materiales.Count;
            for (int i = 0; i < nummateriales; i++)
                Materiales[i].UpdateIntensity(_intensity);
        }
    }

    /// <summary>
    /// Same pattern as intensity: the value is stored, then written to every current material
    /// entry.
    /// </summary>
    private Color _colorEdge = Color.white;
    public Color ColorEdge {
        get { return _colorEdge; }
        set {
            _colorEdge = value;
            int nummateriales = Materiales.Count;
            for (int i = 0; i < nummateriales; i++)
                Materiales[i].ColorEdge = _colorEdge;
        }
    }


    /// <summary>
    /// Public backing field; writing it directly bypasses the property below, so the materials keep
    /// their previous width.
    /// </summary>
    public float _DissolveEdgeWidth = .25f;

    public float DissolveEdgeWidth {
        get { return _DissolveEdgeWidth; }
        set {
            _DissolveEdgeWidth = value;
            int nummateriales = Materiales.Count;
            for (int i = 0; i < nummateriales; i++)
            {
                Materiales[i].DissolveEdgeWidth = _DissolveEdgeWidth;
            }

        }
    }


    private DisolveShaderType _TipoDisolver;

    public DisolveShaderType TipoDisolver {
        get { return _TipoDisolver; }
        set {
            // Order matters: the type is recorded in HelperCache, then the mask controllers are
            // re-enabled for the new type with the current on/off flag, and only then is the type
            // stamped onto every dissolver object.
            _TipoDisolver = value;
            HelperCache.DisolveShaderType= value;
            ActivarController(ActivarDisolvers, value);
            UpdateDisolversUnicos();
        }
    }

    /// <summary>
    /// No duplicate check: adding the same object twice gives it two slots and counts twice toward
    /// the more-than-one test in UpdateDisolvers.
    /// </summary>
    public void Add(GameObject disolver) {

        DisolversUnicos.Add(disolver);
        UpdateDisolversUnicos();
        UpdateDisolvers();
    }





    /// <summary>
    /// Ensures the intensity interpolator exists and carries this object's handler. A missing one
    /// is created and subscribed. An existing one that reports no handler gets a new id and is
    /// subscribed. One that already reports a handler is left untouched.
    /// </summary>
    public void CrearPropieadesAsincronas()
    {
        if (A_Intensity == null)
            {
                A_Intensity = new FloatInterpolerPTW(false);
                A_Intensity.Interpolado += A_Intensity_Interpolado;
            } else if (!A_Intensity.InterpoladoAsignado) {
            A_Intensity.newID();
            A_Intensity.Interpolado += A_Intensity_Interpolado;
        }
    }
    public FloatInterpolerPTW A_Intensity;

    /// <summary>
    /// Relies on Awake having created A_Intensity; it unsubscribes only when the interpolator
    /// reports a handler attached.
    /// </summary>
    void OnDestroy() {
        if (A_Intensity.InterpoladoAsignado)
            A_Intensity.Interpolado -= A_Intensity_Interpolado;
    }


    void Awake() {
        CrearPropieadesAsincronas();
    }




    /// <summary>
    /// Each interpolated step goes through the intensity setter, so every material is updated on
    /// every step.
    /// </summary>
    void A_Intensity_Interpolado(float valor) {
        intensity = valor;
    }







    /// <summary>
    /// Casts the type to int and indexes MallasDisolvers. A type whose integer value is past the
    /// end of the list throws ArgumentOutOfRangeException.
    /// </summary>
    public Mesh DameMesh(DisolveShaderType value) {
        return MallasDisolvers[(int)value];

    }
    public void Remove(GameObject disolver) {
        // Exceptions from removing or refreshing are caught and dropped, so callers such as a
        // dissolver object's OnDestroy never see them.
        try {
            DisolversUnicos.Remove(disolver);
            UpdateDisolversUnicos();
            UpdateDisolvers();
        } catch (Exception e) { }
    }
    #region Controller de Panel Informacion
    /// <summary>
    /// Skipped while helperPTW reports a file load. Otherwise it writes an on/off decision into the
    /// active path's Disolvers property and applies it. Masks are turned on only when more than one
    /// dissolver object exists. For example, with one object ActivarDisolvers becomes false, and
    /// with two it becomes true.
    /// </summary>
    public void UpdateDisolvers() {

        if (!helperPTW.CargandoFichero) {
            int NumDisolvers = DisolversUnicos.Count;



            var DisolversPropiedad = (DisolversPropiedad)helperPTW.AssetEnviroment.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Disolvers);
            if (NumDisolvers > 1) {
                DisolversPropiedad.ActivarDisolvers = true;
                DisolversPropiedad.AplicarTo();
            } else {
                DisolversPropiedad.ActivarDisolvers = false;
                DisolversPropiedad.AplicarTo();
            }
        }
    }

    /// <summary>
    /// Public backing field; writing it directly skips ActivarController, so the mask controllers
    /// keep their previous state.
    /// </summary>
    public bool _ActivarDisolvers = false;
    public bool ActivarDisolvers {
        get { return _ActivarDisolvers; }
        set {
            _ActivarDisolvers = value;
            ActivarController(value, TipoDisolver);
        }
    }
    /// <summary>
    /// First turns off six mask controllers, then enables only what the type selects. All sets
    /// those six to Value without refreshing keywords. Each single-shape case enables its own
    /// controller and refreshes its mask keyword. Multi uses the XYZ axis controller with
    /// EnableMaskKeyword. A type with no case, such as nulo, leaves all six off.
    /// Controller_Mask_Cylinder_Alt is never touched here.
    /// </summary>
    public void ActivarController(bool Value, DisolveShaderType DisolveShaderType) {
        Controller_Mask_XYZ_Axis.enabled = false;
        Controller_Mask_Plane.enabled = false;
        Controller_Mask_Sphere.enabled = false;
        Controller_Mask_Box.enabled = false;
        Controller_Mask_Cylinder.enabled = false;
        Controller_Mask_Cone.enabled = false;
        switch (DisolveShaderType) {
            case DisolveShaderType.All:
                Controller_Mask_XYZ_Axis.enabled = Value;
                Controller_Mask_Plane.enabled = Value;
                Controller_Mask_Sphere.enabled = Value;
                Controller_Mask_Box.enabled = Value;
                Controller_Mask_Cylinder.enabled = Value;
                Controller_Mask_Cone.enabled = Value;
                break;

            case DisolveShaderType.Sphere:
                Controller_Mask_Sphere.enabled = Value;
                Controller_Mask_Sphere.UpdateMaskKeyword();
                break;
            case DisolveShaderType.Plane:
                Controller_Mask_Plane.enabled = Value;
                Controller_Mask_Plane.UpdateMaskKeyword();

                break;
            case DisolveShaderType.Box:
                Controller_Mask_Box.enabled = Value;
                Controller_Mask_Box.UpdateMaskKeyword();

                break;
            case DisolveShaderType.Cilinder:
                Controller_Mask_Cylinder.enabled = Value;
                Controller_Mask_Cylinder.UpdateMaskKeyword();

                break;
            case DisolveShaderType.Cone:
                Controller_Mask_Cone.enabled = Value;
                Controller_Mask_Cone.UpdateMaskKeyword();

                break;
            case DisolveShaderType.Multi:
                Controller_Mask_XYZ_Axis.enabled = Value;
                Controller_Mask_XYZ_Axis.EnableMaskKeyword();

                break;
        }
    }
    #endregion


    /// <summary>
    /// These nine controllers all receive the same material array in ToControllers; the methods
    /// here dereference them without null checks, so each must be assigned.
    /// </summary>
    public Controller_Cutout Controller_Cutout;
    public Controller_Edge Controller_Edge;
    public Controller_Mask_Box Controller_Mask_Box;
    public Controller_Mask_Cone Controller_Mask_Cone;
    public Controller_Mask_Cylinder Controller_Mask_Cylinder;
    public Controller_Mask_Cylinder_Alt Controller_Mask_Cylinder_Alt;
    public Controller_Mask_Plane Controller_Mask_Plane;
    public Controller_Mask_Sphere Controller_Mask_Sphere;
    public Controller_Mask_XYZ_Axis Controller_Mask_XYZ_Axis;

    /// <summary>
    /// List.Remove matches by reference or Equals, not by Esigual as AddMaterialDisolve does, and
    /// the removed entry is not disposed.
    /// </summary>
    public void DelMaterialDisolve(Material2MaterialDisolver mat) {

        Materiales.Remove(mat);
        ToControllers();

    }


    public void AddMaterialDisolve(Material2MaterialDisolver mat) {
        // An entry that Esigual reports equal to an existing one is ignored and does not trigger
        // ToControllers.
        if (Materiales.Find(e => e.Esigual(mat)) == null) {
            Materiales.Add(mat);
            ToControllers();
        }
    }

    /// <summary>
    /// Returns a new array in Materiales order, holding each entry's MaterialDisolver; it is empty
    /// when there are no entries.
    /// </summary>
    public Material[] MaterialesDisolverToArray() {

        List<Material> arraymateriales = new List<Material>();
        int numcomponents = Materiales.Count;
        for (int i = 0; i < numcomponents; ++i) {
            arraymateriales.Add(Materiales[i].MaterialDisolver);
        }
        return arraymateriales.ToArray();

    }

    /// <summary>
    /// Disposes every entry before clearing, then pushes an empty array so no controller keeps the
    /// disposed entries.
    /// </summary>
    internal void CloseEscena() {
        int countMat = Materiales.Count;
        for (int i = 0; i < countMat; ++i) {
            Materiales[i].Dispose();
        }
        Materiales.Clear();
        ToControllers();
    }

    public void ToControllers() {

        // One array instance is shared by all nine controllers, so they all see the same snapshot
        // of Materiales.
        Material2MaterialDisolver[] arraymateriales = Materiales.ToArray();




        Controller_Cutout.materials = arraymateriales;
        Controller_Edge.materials = arraymateriales;
        Controller_Mask_Box.materials = arraymateriales;
        Controller_Mask_Cone.materials = arraymateriales;
        Controller_Mask_Cylinder.materials = arraymateriales;
        Controller_Mask_Cylinder_Alt.materials = arraymateriales;
        Controller_Mask_Plane.materials = arraymateriales;
        Controller_Mask_Sphere.materials = arraymateriales;
        Controller_Mask_XYZ_Axis.materials = arraymateriales;

        // Slots are refreshed after every material change, so their mask count keywords are
        // reapplied with the new materials.
        UpdateDisolversUnicos();

    }
    /// <summary>
    /// Every slot up to the current count is filled and the remaining slots are cleared. Beyond 4,
    /// only the first four slots are used, but every object still gets its type.
    /// </summary>
    public void UpdateDisolversUnicos() {
        int CountDisolvers = DisolversUnicos.Count;
        if (CountDisolvers >= 1) {
            Controller_Mask_Box.box1 = DisolversUnicos[0];
            Controller_Mask_Cylinder.cylinder1 = DisolversUnicos[0];
            Controller_Mask_Sphere.sphere1 = DisolversUnicos[0];
            Controller_Mask_Plane.plane1 = DisolversUnicos[0];
            // UpdateMaskCountKeyword runs once per filled slot. With 3 objects it runs with 1, 2
            // and then 3, so the last call's count stays in force. With no objects it is never
            // called and the previous count remains.
            UpdateMaskCountKeyword(1);
        } else {
            Controller_Mask_Box.box1 = null;
            Controller_Mask_Cylinder.cylinder1 = null;
            Controller_Mask_Sphere.sphere1 = null;
            Controller_Mask_Plane.plane1 = null;
        }
        if (CountDisolvers >= 2) {
            Controller_Mask_Box.box2 = DisolversUnicos[1];
            Controller_Mask_Cylinder.cylinder2 = DisolversUnicos[1];
            Controller_Mask_Sphere.sphere2 = DisolversUnicos[1];
            Controller_Mask_Plane.plane2 = DisolversUnicos[1];
            UpdateMaskCountKeyword(2);
        } else {
            Controller_Mask_Box.box2 = null;
            Controller_Mask_Cylinder.cylinder2 = null;
            Controller_Mask_Sphere.sphere2 = null;
            Controller_Mask_Plane.plane2 = null;
        }
        if (CountDisolvers >= 3) {

            Controller_Mask_Box.box3 = DisolversUnicos[2];
            Controller_Mask_Cylinder.cylinder3 = DisolversUnicos[2];
            Controller_Mask_Sphere.sphere3 = DisolversUnicos[2];
            Controller_Mask_Plane.plane3 = DisolversUnicos[2];
            UpdateMaskCountKeyword(3);
        } else {
            Controller_Mask_Box.box3 = null;
            Controller_Mask_Cylinder.cylinder3 = null;
            Controller_Mask_Sphere.sphere3 = null;
            Controller_Mask_Plane.plane3 = null;
        }
        if (CountDisolvers >= 4) {
            Controller_Mask_Box.box4 = DisolversUnicos[3];
            Controller_Mask_Cylinder.cylinder4 = DisolversUnicos[3];
            Controller_Mask_Sphere.sphere4 = DisolversUnicos[3];
            Controller_Mask_Plane.plane4 = DisolversUnicos[3];
            UpdateMaskCountKeyword(4);
        } else {
            Controller_Mask_Box.box4 = null;
            Controller_Mask_Cylinder.cylinder4 = null;
            Controller_Mask_Sphere.sphere4 = null;
            Controller_Mask_Plane.plane4 = null;
        }
        // Setting Tipo makes each object swap its mesh and hide its renderer; each object must
        // carry a DisolverUnicoController, otherwise GetComponent returns null and the assignment
        // throws.
        for (int i = 0; i < CountDisolvers; ++i) {
            DisolversUnicos[i].GetComponent<DisolverUnicoController>().Tipo = _TipoDisolver;
        }
    }

    void UpdateMaskCountKeyword(int v) {
        // Skipped during file loads. FinCargaFichero runs UpdateDisolversUnicos again, which calls
        // this method once more.
        if (!HelperCache.CargandoFichero) {
            Controller_Mask_Box.UpdateMaskCountKeyword(v);
            Controller_Mask_Cylinder.UpdateMaskCountKeyword(v);
            Controller_Mask_Sphere.UpdateMaskCountKeyword(v);
            Controller_Mask_Plane.UpdateMaskCountKeyword(v);

        }
    }

    /// <summary>
    /// Changes only the on/off state and keeps the current shape type.
    /// </summary>
    internal void ActivarController(bool v) {
        ActivarController(v, _TipoDisolver);
    }

    void Update() {

        // Every frame, each material entry refreshes its invert state.
        int CountDisolvers = Materiales.Count;
        for (int i = 0; i < CountDisolvers; ++i) {
            Materiales[i].UpadteInvert();
        }
    }

    /// <summary>
    /// Reassigns slots and types, and reapplies the mask counts that UpdateMaskCountKeyword skipped
    /// while a file was loading.
    /// </summary>
    internal void FinCargaFichero() {
        UpdateDisolversUnicos();
    }
}
