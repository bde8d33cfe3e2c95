/*
 * Builds a torus mesh from slider and switch values and passes it to the polygon drawing
 * controller. Init only binds the controller, shows the panel and generates once, so the sliders
 * keep their current values. Cancel is raised only while Init runs.
 */
using UnityEngine;
using ProBuilder2.Common;
using UnityEngine.UI;
using UIWidgets;

public class TorusGeneratorController : MonoBehaviour
{
    public RangeSlider InRows;
    public RangeSlider InColumns;
    public RangeSlider InRadius;
    public RangeSlider InTubeRadius;
    public Switch InSmooth;
    public RangeSlider InHorizontalCircumference;
    public RangeSlider InVerticalCircumference;
    public Text radialCutsValue;
    public Text angleValue;
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;
    bool Cancel = true;

    public void Init(DrawPoligonPTW_Controller DrawPoligonPTW_Controller)
    {
        Cancel = true;
        this.DrawPoligonPTW_Controller = DrawPoligonPTW_Controller;
        this.gameObject.SetActive(true);
        Cancel = false;
        ToPb_Object();
    }

    public void ToPb_Object()
    {
        if (!Cancel)
        {
            // Each numeric parameter is taken from the upper value (ValueMax) of its RangeSlider.
            var pbArchViewObject = pb_ShapeGenerator.TorusGenerator(InRows.ValueMax, InColumns.ValueMax, InRadius.ValueMax, InTubeRadius.ValueMax, InSmooth.IsOn, InHorizontalCircumference.ValueMax, InVerticalCircumference.ValueMax);
            int m = pbArchViewObject.msh.vertices.Length;
            Vector3[] v = pbArchViewObject.msh.vertices;
            for (int i = 0; i < m; i++)
            {
                v[i] = new Vector3(v[i].x, v[i].y, v[i].z);
            }

            pbArchViewObject.SetVertices(v);
            // The UVs are refreshed before the full refresh that follows.
            pbArchViewObject.RefreshUV();
            pbArchViewObject.RefreshAll(RefreshMask.Collisions, false, true, false);

            DrawPoligonPTW_Controller.fromPb_objet(pbArchViewObject, true, true);
        }
    }
}
