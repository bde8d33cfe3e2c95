/*
 * Builds a staircase mesh from spinner and switch values and passes it to the polygon drawing
 * controller. Init sets defaults (width 1, height 1.5, depth 0.5, 10 steps, sides down to the
 * floor) and generates once. Cancel holds off generation while those defaults are being written.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UIWidgets;
using ProBuilder2.Common;

public class StairsGeneratorController : MonoBehaviour
{
    public Text StepsSize;
    public SpinnerFloat Width;
    public SpinnerFloat height;
    public SpinnerFloat depth;
    public SpinnerFloat steps;
    public Switch SidesGoToFloor;
    public Switch generateBack;
    public Switch platformsOnly;
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;

    bool Cancel = true;

    public void Init(DrawPoligonPTW_Controller DrawPoligonPTW_Controller)
    {
        Cancel = true;
        Width.Value = 1;
        height.Value = 1.5f;
        depth.Value = 0.5f;
        steps.Value = 10;
        SidesGoToFloor.IsOn = true;
        this.DrawPoligonPTW_Controller = DrawPoligonPTW_Controller;
        this.gameObject.SetActive(true);

        Cancel = false;
        ToPb_Object();
    }

    public void ToPb_Object()
    {
        if (!Cancel)
        {
            // Shows the size of one step as total size divided by step count, e.g. height 1.5 over
            // 10 steps shows H 0.15, and depth 0.5 shows D 0.05.
            StepsSize.text = "Steps Size :: W:" + Width.Value + " H: " + ((height.Value / steps.Value).ToString("0.00")) + " D: " + (depth.Value / steps.Value).ToString("0.00");
            // The step count is truncated to an int, so 10.7 builds 10 steps.
            var pbArchViewObject = pb_ShapeGenerator.StairGenerator((int)steps.Value, Width.Value, height.Value, depth.Value, SidesGoToFloor.IsOn, generateBack.IsOn, platformsOnly.IsOn);
            int m = pbArchViewObject.msh.vertices.Length;
            Vector3[] v = pbArchViewObject.msh.vertices;
            for (int i = 0; i < m; i++)
            {
                // The full depth is subtracted from every z, e.g. a depth of 0.5 moves every
                // vertex back by 0.5.
                v[i] = new Vector3(v[i].x, v[i].y, v[i].z - depth.Value);
            }

            pbArchViewObject.SetVertices(v);
            pbArchViewObject.RefreshAll(RefreshMask.Collisions, false, true, false);

            DrawPoligonPTW_Controller.fromPb_objet(pbArchViewObject, true, true);
        }
    }
}
