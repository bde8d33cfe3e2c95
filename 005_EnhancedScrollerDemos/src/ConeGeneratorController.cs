/*
 * Generates a cone from its UI spinners and slider and passes the mesh to a
 * DrawPoligonPTW_Controller. Init writes the defaults while Cancel is held true, so ToPb_Object
 * does nothing until Init releases it and builds one cone.
 */
using UnityEngine;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using UIWidgets;
using UnityEngine.UI;

public class ConeGeneratorController : MonoBehaviour
{
    public SpinnerFloat radius ;
    public SpinnerFloat height ;
    public RangeSlider subdivAxis ;
    bool Cancel = true;
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;
    internal void Init(DrawPoligonPTW_Controller drawPoligonPTW_Controller)
    {
        
        Cancel = true;
        radius.Value = 0.5f;
        height.Value = 1;
        subdivAxis.ValueMax = 10;

        DrawPoligonPTW_Controller = drawPoligonPTW_Controller;
        gameObject.SetActive(true);
        Cancel = false;
        ToPb_Object();
    }

    public void ToPb_Object()
    {
        if (!Cancel)
        {
            pb_Object Cube = pb_ShapeGenerator.ConeGenerator(radius.Value, height.Value, subdivAxis.ValueMax);
            int length = Cube.msh.vertices.Length;
            Vector3[] Vtx = Cube.msh.vertices;
            for (int i = 0; i < length; i++)
            {
                // Shifts every vertex by minus the radius on z; with radius 0.5, a vertex at z =
                // 0.5 ends at z = 0.
                Vtx[i] = new Vector3(Vtx[i].x, Vtx[i].y, Vtx[i].z - radius.Value);

            }
            Cube.SetVertices(Vtx);
            Cube.RefreshAll(RefreshMask.Collisions);
            DrawPoligonPTW_Controller.fromPb_objet(Cube);

        }
    }
}
