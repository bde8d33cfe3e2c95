/*
 * Builds curved stairs from width, height, inner radius, step count, the circumference slider and
 * a sides switch, shifts the result on z and hands it to a DrawPoligonPTW_Controller. Init writes
 * defaults while Cancel is held true and then generates once.
 */
using UnityEngine;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using UIWidgets;
using UnityEngine.UI;

public class CurveStairsGeneratorController : MonoBehaviour
{
    public RangeSlider circumference ;
    public SpinnerFloat stairWidth ;
    public SpinnerFloat height ;
    public SpinnerFloat innerRadius ;
    public SpinnerFloat steps;
    public Switch BuildSides;
    public Text circumferenceText;


    bool Cancel = true;
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;
    public void Init(DrawPoligonPTW_Controller DrawPoligonPTW_Controller)
    {

        Cancel = true;
        circumference.ValueMax = 180;
        stairWidth.Value = 1;
        height.Value = 1.5f;
        innerRadius.Value = 0.5f;
        steps.Value = 10;
        BuildSides.IsOn=true;

        this.DrawPoligonPTW_Controller = DrawPoligonPTW_Controller;
        gameObject.SetActive(true);
        Cancel = false;
        ToPb_Object();
    }

    public void ToPb_Object()
    {
        if (!Cancel)
        {
            // The step spinner is cast to int, so 10.7 becomes 10 steps.
            pb_Object Cube = pb_ShapeGenerator.CurvedStairGenerator(stairWidth.Value, height.Value, innerRadius.Value, circumference.ValueMax, (int)steps.Value, BuildSides.IsOn);
            int length = Cube.msh.vertices.Length;
            Vector3[] Vtx = Cube.msh.vertices;
            for (int i = 0; i < length; i++)
            {
                // Moves every vertex back by twice the inner radius; with 0.5, a vertex at z = 0
                // ends at z = -1.
                Vtx[i] = new Vector3(Vtx[i].x, Vtx[i].y, Vtx[i].z - innerRadius.Value*2);

            }
            Cube.SetVertices(Vtx);
            Cube.RefreshAll(RefreshMask.Collisions);
            DrawPoligonPTW_Controller.fromPb_objet(Cube);

        }
        // The label updates even while Cancel is true; with the default it shows (180).
        circumferenceText.text = "(" + circumference.ValueMax.ToString() + ")";
    }

    /// <summary>
    /// Only sets the slider maximum; no mesh is rebuilt here.
    /// </summary>
    public void SetcircumferenceValue(int valor)
    {
        circumference.ValueMax = valor;
    }
}
