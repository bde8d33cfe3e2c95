/*
 * Builds a ProBuilder arch mesh from the values of its UI widgets and hands the mesh to a
 * DrawPoligonPTW_Controller. Init sets default widget values while Cancel is true, stores the
 * target controller, shows the panel, clears Cancel and builds the first arch. Each later
 * ToPb_Object call rebuilds the arch from the current widgets, shifts it back along z by the
 * depth, refreshes its collisions and passes it on. The two value labels are rewritten on every
 * call.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;
using ProBuilder2.Common;
using TMPro;



public class ArchGeneratorController : MonoBehaviour
{
    /// <summary>
    /// While true, ToPb_Object skips building a mesh and only rewrites the two labels; Init keeps
    /// it true while it assigns widget values.
    /// </summary>
    private bool Cancel = true;




    public RangeSlider angle;
    public SpinnerFloat radius;
    public SpinnerFloat width; // bottom width
    public SpinnerFloat depth;

    public RangeSlider  radialcuts;
    public Switch  inside;
    public Switch outside;
    public Switch front;
    public Switch back;
    public Switch endcaps;


    public Text radialCutsValue;
    public Text angleValue;
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;

    public void Init(DrawPoligonPTW_Controller DrawPoligonPTW_Controller)
    {
        Cancel = true;
        this.angle.ValueMax=  90 ;
        this.radius.Value = 1f;
        // Bottom width defaults to half the radius: radius 1 gives width 0.5.
        this.width.Value =this.radius.Value*0.5f;
        this.depth.Value = 1f;

        this.radialcuts.ValueMax = 10;

        this.inside.IsOn = true;
        this.outside.IsOn =  true;
        this.front.IsOn = true  ;
        this.back.IsOn = true;
        this.endcaps.IsOn = true;
        this.DrawPoligonPTW_Controller = DrawPoligonPTW_Controller;
        gameObject.SetActive(true);
        Cancel = false;
        ToPb_Object();
    }

    public void ToPb_Object()
    {
        if (!Cancel) { 

        pb_Object New=pb_ShapeGenerator.ArchGenerator(this.angle.ValueMax, this.radius.Value, this.width.Value, this.depth.Value, this.radialcuts.ValueMax, this.inside.IsOn, this.outside.IsOn, this.front.IsOn, this.back.IsOn, this.endcaps.IsOn);

        int y= New.msh.vertices.Length;
        Vector3[] Vertices =New.msh.vertices;

        for(int x=0; x < y; x++){
                    // Every vertex moves back by the depth along z: with depth 1, a vertex at z
                    // 0.3 ends at z -0.7.
                    Vertices[x]= new Vector3(Vertices[x].x, Vertices[x].y, Vertices[x].z  - this.depth.Value);
            }
        New.SetVertices(Vertices);
        New.RefreshAll(RefreshMask.Collisions, false, true, false);

        this. DrawPoligonPTW_Controller.fromPb_objet(New, true, true);
        }
            // Runs even when Cancel is true, so the labels follow the sliders before Init has
            // finished.
            radialCutsValue.text = "(" + this.radialcuts.ValueMax.ToString() + ")";
            angleValue.text = "(" + this.angle.ValueMax.ToString() + ")";




    }
    public void SetAngleValue(int valor)
    {
        angle.ValueMax = valor;
    }
}
