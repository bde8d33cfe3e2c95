/*
 * Builds a box-shaped prism from three spinner values and hands the mesh to the polygon drawing
 * controller. Init resets the spinners to 1 and generates once, and ToPb_Object can be called
 * again afterwards. The Cancel flag stops generation while Init is still writing the defaults.
 */
using UnityEngine;
using TMPro;
using ProBuilder2.Common;
using UIWidgets;

public class PrimsGeneratorController : MonoBehaviour
{
    public SpinnerFloat height;
    public SpinnerFloat width;
    public SpinnerFloat depth;
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;

    /// <summary>
    /// True until Init has finished setting defaults, so spinner changes during setup don't
    /// generate meshes.
    /// </summary>
    bool Cancel = true;

    internal void Init(DrawPoligonPTW_Controller drawPoligonPTW_Controller)
    {
        Cancel = true;
        height.Value = 1f;
        width.Value = 1f;
        depth.Value = 1f;
        DrawPoligonPTW_Controller = drawPoligonPTW_Controller;
        this.gameObject.SetActive(true);

        Cancel = false;
        ToPb_Object();
    }

    public void ToPb_Object()
    {
        if (!Cancel)
        {
            var pbArchViewObject = pb_ShapeGenerator.PrismGenerator(new Vector3(width.Value, height.Value, depth.Value));
            int m = pbArchViewObject.msh.vertices.Length;
            Vector3[] v = pbArchViewObject.msh.vertices;
            for (int i = 0; i < m; i++)
            {
                // Moves every vertex back by half the depth, e.g. a depth of 2 subtracts 1 from
                // each z.
                v[i] = new Vector3(v[i].x, v[i].y, v[i].z - depth.Value * 0.5f);
            }

            pbArchViewObject.SetVertices(v);
            pbArchViewObject.RefreshAll(RefreshMask.Collisions, false, true, false);

            DrawPoligonPTW_Controller.fromPb_objet(pbArchViewObject, true, true);
        }
    }
}
