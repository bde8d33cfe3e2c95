/*
 * Coordinates a set of dissolve-effect controller components. It keeps one list of dissolve
 * materials and pushes it to all nine controllers. It switches the mask controller that matches
 * the chosen shader type on or off, and feeds up to four mask objects into the box, cylinder and
 * sphere controllers. Changing TipoDisolver or ActivarDisolvers toggles controllers through
 * ActivarController, each using the other property's current value. Add, Remove,
 * AddMaterialDisolve and DelMaterialDisolve re-sync the controllers after editing their lists.
 * Every controller field must be assigned before these members run.
 */
using AdvancedDissolve_Example;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class ControllerDisolversPTWOLD : MonoBehaviour
{
    public List<Material2MaterialDisolver> Materiales = new List<Material2MaterialDisolver>();
    public List<GameObject> DisolversUnicos = new List<GameObject>();
    public List<Mesh> MallasDisolvers = new List<Mesh>();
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
    /// Indexes MallasDisolvers by the enum's integer value, so the list needs a mesh at each
    /// position a DisolveShaderType value can take, in enum order.
    /// </summary>
    public Mesh DameMesh(DisolveShaderType value)
    {
       return MallasDisolvers[(int)value];
    }

    DisolveShaderType _TipoDisolver;
    public DisolveShaderType TipoDisolver
    {
        get
        {
            return _TipoDisolver;
        }
        set
        {
            _TipoDisolver = value;
            // Uses the stored ActivarDisolvers flag, so changing the type enables the new type's
            // controller only when dissolving is already active, and disables it otherwise.
            ActivarController(ActivarDisolvers, value);
            UpdateDisolversUnicos();
        }
    }
    public void Add(GameObject disolver)
    {
        DisolversUnicos.Add(disolver);
        UpdateDisolversUnicos();
    }
    public void Remove(GameObject disolver)
    {
        DisolversUnicos.Remove(disolver);
        UpdateDisolversUnicos();
    }

    public bool _ActivarDisolvers = false;
    public bool ActivarDisolvers
    {
        get
        {
            return _ActivarDisolvers;
        }

        set
        {
            _ActivarDisolvers = value;
            // Only the controllers of the current TipoDisolver are switched; the mask objects are
            // not reassigned here.
            ActivarController(value, TipoDisolver);
        }
    }


    /// <summary>
    /// The no-mask type switches the six listed mask controllers together. Each mask type switches
    /// only its own controller and then refreshes that controller's keyword. Any other type changes
    /// nothing.
    /// </summary>
    public void ActivarController(bool Value, DisolveShaderType DisolveShaderType)
    {
        switch (DisolveShaderType)
        {
            case DisolveShaderType.No_Mask_Edge_Cutout:
                Controller_Mask_XYZ_Axis.enabled = Value;
                Controller_Mask_Plane.enabled = Value;
                Controller_Mask_Sphere.enabled = Value;
                Controller_Mask_Box.enabled = Value;
                Controller_Mask_Cylinder.enabled = Value;
                Controller_Mask_Cone.enabled = Value;
                break;
            case DisolveShaderType.Mask_Sphere_Edge_Cutout:
                Controller_Mask_Sphere.enabled = Value;
                Controller_Mask_Sphere.UpdateMaskKeyword();
                break;
            case DisolveShaderType.Mask_Plane_Edge_Cutout:
                Controller_Mask_Plane.enabled = Value;
                Controller_Mask_Plane.UpdateMaskKeyword();
                break;
            case DisolveShaderType.Mask_Box_Edge_Cutout:
                Controller_Mask_Box.enabled = Value;
                Controller_Mask_Box.UpdateMaskKeyword();
                break;
            case DisolveShaderType.Mask_Cylinder_Edge_Cutout:
                Controller_Mask_Cylinder.enabled = Value;
                Controller_Mask_Cylinder.UpdateMaskKeyword();
                break;


            case DisolveShaderType.Mask_Cone_Edge_Cutout:
                Controller_Mask_Cone.enabled = Value;
                Controller_Mask_Cone.UpdateMaskKeyword();
                break;
            case DisolveShaderType.Mask_XYZ_Axis_Edge_Cutout:
                Controller_Mask_XYZ_Axis.enabled = Value;
                Controller_Mask_XYZ_Axis.EnableMaskKeyword();
                break;

            default:
                break;
        }
    }

    public void DelMaterialDisolve(Material2MaterialDisolver mat)
    {
        Materiales.Remove(mat);
        ToControllers();        
    }

    public void AddMaterialDisolve(Material2MaterialDisolver mat)
    {
        Materiales.Add(mat);
        ToControllers();
    }

    /// <summary>
    /// Collects the MaterialDisolver of each entry in list order; an empty list gives an empty
    /// array.
    /// </summary>
    public Material[] MaterialesDisolverToArray()
    {
        List<Material> Mat = new List<Material>();
        int i = 0;
        int Count = Materiales.Count;
        while (i < Count)
        {
            Mat.Add(Materiales[i].MaterialDisolver);
            i++;
        }
        return Mat.ToArray();
    }

    public void ToControllers()
    {
        // One array instance is handed to every controller, so they all see the same materials in
        // the same order.
        var arr = Materiales.ToArray();
        Controller_Cutout.materials = arr;
        Controller_Edge.materials = arr;
        Controller_Mask_Box.materials = arr;
        Controller_Mask_Cone.materials = arr;
        Controller_Mask_Cylinder.materials = arr;
        Controller_Mask_Cylinder_Alt.materials = arr;
        Controller_Mask_Plane.materials = arr;
        Controller_Mask_Sphere.materials = arr;
        Controller_Mask_XYZ_Axis.materials = arr;
        UpdateDisolversUnicos();
    }

   

    /// <summary>
    /// Fills the numbered mask slots of the box, cylinder and sphere controllers from the first
    /// four entries. Entries after the fourth are ignored, and slots past the current count are not
    /// touched: with two entries, slots 1 and 2 are set and slots 3 and 4 keep their earlier
    /// objects.
    /// </summary>
    void UpdateDisolversUnicos()
    {
        var c = DisolversUnicos.Count;

        if (c > 0)
        {
            Controller_Mask_Box.box1 = DisolversUnicos[0];
            Controller_Mask_Cylinder.cylinder1 = DisolversUnicos[0];
            Controller_Mask_Sphere.sphere1 = DisolversUnicos[0];
        }

        if (c > 1)
        {
            Controller_Mask_Box.box2 = DisolversUnicos[1];
            Controller_Mask_Cylinder.cylinder2 = DisolversUnicos[1];
            Controller_Mask_Sphere.sphere2 = DisolversUnicos[1];
        }

        if (c > 2)
        {
            Controller_Mask_Box.box3 = DisolversUnicos[2];
            Controller_Mask_Cylinder.cylinder3 = DisolversUnicos[2];
            Controller_Mask_Sphere.sphere3 = DisolversUnicos[2];
        }

        if (c > 3)
        {
            Controller_Mask_Box.box4 = DisolversUnicos[3];
            Controller_Mask_Cylinder.cylinder4 = DisolversUnicos[3];
            Controller_Mask_Sphere.sphere4 = DisolversUnicos[3];
        }
    }

}
