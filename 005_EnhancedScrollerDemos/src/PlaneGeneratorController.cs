/*
 * Builds a ProBuilder plane from UI width, height, cut counts, axis and smoothing, applies its own
 * copy of a ground material, and hands it to a DrawPoligonPTW_Controller. As in the pipe
 * generator, Cancel blocks rebuilding while Init sets defaults. Each rebuild also updates two
 * labels with the cut count and the size per cut.
 */
using ProBuilder2.Common;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class PlaneGeneratorController : MonoBehaviour
{
    public Material MaterialTierra;
    public SpinnerFloat width;
    public SpinnerFloat height;
    public RangeSlider widthcuts;
    public Text WidthcutsText;
    public RangeSlider Heightcuts;
    public Text HeightcutsText;
    public Combobox axisCombo;
    public Switch smooth;
    public Axis axis = Axis.Forward;
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;

    private void Awake()
    {
        // Cloning gives this controller its own material; splitting the name on underscores keeps
        // it stable, e.g. A_clone becomes A_clone again.
        MaterialTierra = new Material(MaterialTierra);
        MaterialTierra.name = MaterialTierra.name.Split("_".ToCharArray())[0] + "_clone";
    }

    internal void Init(DrawPoligonPTW_Controller drawPoligonPTW_Controller)
    {
        Cancel = true;
        width.Value = 0.5f;
        height.Value = 1;
        axisCombo.ListView.Select((int)Axis.Up);
        axis = Axis.Up;
        widthcuts.ValueMax = 5;
        Heightcuts.ValueMax = 5;
        // Init clones again, and the name rule keeps the same result.
        MaterialTierra = new Material(MaterialTierra);
        MaterialTierra.name = MaterialTierra.name.Split("_".ToCharArray())[0] + "_clone";
        DrawPoligonPTW_Controller = drawPoligonPTW_Controller;
        gameObject.SetActive(true);
        Cancel = false;
        ToPb_Object();
    }

    public void Axis_OnSelect(int index, string valor)
    {
        // The combobox index is cast straight to Axis, so the list order must match the enum.
        axis = (Axis)index;
        ToPb_Object();
    }


    public void ToPb_Object()
    {
        if (!Cancel)
        {
            // Zero cuts are treated as one to avoid dividing by zero; height 1 with 5 cuts shows
            // (5) :: 0.20.
            HeightcutsText.text = "(" + Heightcuts.ValueMax + ") :: " + (height.Value / (Heightcuts.ValueMax == 0 ? 1 : Heightcuts.ValueMax)).ToString("0.00");
            WidthcutsText.text = "(" + widthcuts.ValueMax + ") :: " + (width.Value / (widthcuts.ValueMax == 0 ? 1 : widthcuts.ValueMax)).ToString("0.00");

            pb_Object Plane0 = ProBuilder2.Common.pb_ShapeGenerator.PlaneGenerator(width.Value, height.Value, widthcuts.ValueMax, Heightcuts.ValueMax, axis, smooth.IsOn);
            Plane0.SetFaceMaterial(Plane0.faces, MaterialTierra);
            int Verticescount = Plane0.msh.vertices.Length;
            Vector3[] Vertices = Plane0.msh.vertices;
            for (int i = 0; i < Verticescount; i++)
            {
                // Shifts Z by half the width: width 0.5 moves every vertex by -0.25.
                Vertices[i] = new Vector3(Vertices[i].x, Vertices[i].y, Vertices[i].z - width.Value * 0.5f);
            }
            Plane0.SetVertices(Vertices);
            pb_ObjectExtensions.RefreshAll(Plane0, RefreshMask.Collisions);
            // The renderer keeps its material when the name already contains _clone; otherwise the
            // cloned material is assigned.
            if (Plane0.GetComponent<MeshRenderer>().material.name.IndexOf("_clone") == -1)
            {
                Plane0.GetComponent<MeshRenderer>().material = MaterialTierra;
            }
            DrawPoligonPTW_Controller.fromPb_objet(Plane0);
        }
    }
    bool Cancel = true;
}
