/*
 * Builds a box from height, width and depth spinners and passes it to a DrawPoligonPTW_Controller.
 * Cancel stays true while Init writes the defaults of 1, so only the final call in Init generates
 * a mesh.
 */
using UnityEngine;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using UIWidgets;

public class CubeGeneratorController : MonoBehaviour
{
    public SpinnerFloat height;
    public SpinnerFloat width;
    public SpinnerFloat depth;
    bool Cancel = true;
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;

    internal void Init(DrawPoligonPTW_Controller drawPoligonPTW_Controller)
    {

        Cancel = true;
        height.Value = 1;
        width.Value = 1;
        depth.Value = 1;

        DrawPoligonPTW_Controller = drawPoligonPTW_Controller;
        gameObject.SetActive(true);
        Cancel = false;
        ToPb_Object();
    }

    public void ToPb_Object()
    {
        if (!Cancel)
        {
            pb_Object Cube = pb_ShapeGenerator.CubeGenerator(new Vector3(width.Value, height.Value, depth.Value));
            int length = Cube.msh.vertices.Length;
            Vector3[] Vtx = Cube.msh.vertices;
            for (int i = 0; i < length; i++)
            {
                // Raises the box by half its height and moves it back by half its depth; with all
                // sizes 1, a vertex at (0, -0.5, 0.5) ends at (0, 0, 0).
                Vtx[i] = new Vector3(Vtx[i].x, Vtx[i].y + height.Value*0.5f, Vtx[i].z - depth.Value*0.5f) ;

            }
            Cube.SetVertices(Vtx);
            DrawPoligonPTW_Controller.fromPb_objet(Cube); 
        }
    }
}
