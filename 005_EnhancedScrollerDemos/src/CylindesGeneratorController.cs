/*
 * Builds a cylinder from axis divisions, radius, height and height cuts and passes it to a
 * DrawPoligonPTW_Controller. Init sets the target first, then writes defaults while Cancel is held
 * true, so only its own final call generates a mesh.
 */
using UnityEngine;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using UIWidgets;

public class CylindesGeneratorController : MonoBehaviour
{
    public RangeSlider axisDivisions;
    public SpinnerFloat radius ;
    public SpinnerFloat height ;
    public RangeSlider heightcuts;

    bool Cancel = true;
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;


    internal void Init(DrawPoligonPTW_Controller drawPoligonPTW_Controller)
    {
        DrawPoligonPTW_Controller = drawPoligonPTW_Controller;
        Cancel = true;

        axisDivisions.ValueMax = 10;
        radius.Value = 1;
        height.Value = 1;
        heightcuts.ValueMax = 5;

        gameObject.SetActive(true);
        Cancel = false;
        ToPb_Object();
    }

    public void ToPb_Object()
    {
        if (!Cancel)
        {
            // Both sliders supply their ValueMax as the counts.
            pb_Object Cube = pb_ShapeGenerator.CylinderGenerator(axisDivisions.ValueMax,radius.Value,height.Value, heightcuts.ValueMax,-1);
            int length = Cube.msh.vertices.Length;
            Vector3[] Vtx = Cube.msh.vertices;
            for (int i = 0; i < length; i++)
            {
                // Moves every vertex back by half the radius; with radius 1, a vertex at z = 1
                // ends at z = 0.5.
                Vtx[i] = new Vector3(Vtx[i].x, Vtx[i].y, Vtx[i].z-radius.Value*0.5f);

            }
            Cube.SetVertices(Vtx);
            Cube.RefreshAll(RefreshMask.Collisions);
            DrawPoligonPTW_Controller.fromPb_objet(Cube);
        }
    }
}
