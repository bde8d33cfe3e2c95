/*
 * Builds a door shape from total size, ledge height, leg width and depth spinners and passes it to
 * a DrawPoligonPTW_Controller. Cancel stays true while Init writes defaults, so only Init's last
 * call generates a mesh.
 */
using UnityEngine;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using UIWidgets;

public class DoorGeneratorController : MonoBehaviour
{
    public SpinnerFloat totalheight ;
    public SpinnerFloat totalwidth ;
    public SpinnerFloat ledgeheight ;
    public SpinnerFloat legWidth ;
    public SpinnerFloat depth ;

    bool Cancel = true;
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;
    internal void Init(DrawPoligonPTW_Controller drawPoligonPTW_Controller)
    {

        Cancel = true;
        totalheight.Value = 2;
        totalwidth.Value = 2;
        ledgeheight.Value = 0.5f;
        legWidth.Value = 0.5f;
        depth.Value = 0.5f;

        DrawPoligonPTW_Controller = drawPoligonPTW_Controller;
        gameObject.SetActive(true);
        Cancel = false;
        ToPb_Object();
    }

    public void ToPb_Object()
    {
        if (!Cancel)
        {
            // Width is passed before height, the reverse of the field order.
            pb_Object Cube = pb_ShapeGenerator.DoorGenerator(totalwidth.Value, totalheight.Value, ledgeheight.Value, legWidth.Value,depth.Value);
            int length = Cube.msh.vertices.Length;
            Vector3[] Vtx = Cube.msh.vertices;
            for (int i = 0; i < length; i++)
            {
                // Moves every vertex back by half the depth; with the default 0.5, a vertex at z =
                // 0.25 ends at z = 0.
                Vtx[i] = new Vector3(Vtx[i].x, Vtx[i].y, Vtx[i].z-depth.Value*0.5f);

            }
            Cube.SetVertices(Vtx);
            Cube.RefreshAll(RefreshMask.Collisions);
            DrawPoligonPTW_Controller.fromPb_objet(Cube);


        }
    }
}
