/*
 * Builds a ProBuilder pipe from UI spinner and slider values and hands it to a
 * DrawPoligonPTW_Controller. Init writes default values with Cancel raised, so any change
 * callbacks that reach ToPb_Object during setup generate nothing. It then lowers Cancel and builds
 * once. Every vertex is shifted on Z before the mesh is refreshed and passed on.
 */
using ProBuilder2.Common;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class PipeGeneratorController : MonoBehaviour
{
    public SpinnerFloat radius;
    public SpinnerFloat height;
    public SpinnerFloat thickness;
    public RangeSlider subdivAxis;
    public RangeSlider subdivHeight;
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;

    internal void Init(DrawPoligonPTW_Controller drawPoligonPTW_Controller)
    {
        Cancel = true;
        radius.Value = 0.5f;
        height.Value = 1;
        thickness.Value = 0.2f;
        subdivAxis.ValueMax = 5;
        subdivHeight.ValueMax = 5;
        DrawPoligonPTW_Controller = drawPoligonPTW_Controller;
        gameObject.SetActive(true);
        Cancel = false;
        ToPb_Object();
    }

    public void ToPb_Object()
    {
        if (!Cancel)
        {
            // Each slider's ValueMax supplies a subdivision count.
            pb_Object Pipe0 = ProBuilder2.Common.pb_ShapeGenerator.PipeGenerator(radius.Value, height.Value, thickness.Value, subdivAxis.ValueMax, subdivHeight.ValueMax);
            int Verticescount = Pipe0.msh.vertices.Length;
            Vector3[] Vertices = Pipe0.msh.vertices;
            for (int i = 0; i < Verticescount; i++)
            {
                // Shifts Z by the radius; with radius 0.5, a vertex at z 0.5 moves to 0.
                Vertices[i] = new Vector3(Vertices[i].x, Vertices[i].y, Vertices[i].z - radius.Value);
            }
            Pipe0.SetVertices(Vertices);
            pb_ObjectExtensions.RefreshAll(Pipe0, RefreshMask.Collisions);
            DrawPoligonPTW_Controller.fromPb_objet(Pipe0);
        }
    }

    /// <summary>
    /// Raised while Init writes defaults, so ToPb_Object skips work until Init finishes.
    /// </summary>
    bool Cancel = true;
}
