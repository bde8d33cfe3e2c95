using EnhancedUI.EnhancedScroller;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelOpcionesDrawPoligon_Controller : MonoBehaviour
{
    public CintaMain_MeshEditor CintaMain_MeshEditor;

    public List<ShapesFromSVG> Shapes = new List<ShapesFromSVG>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// The index is the position in Shapes, so buttons have to be wired in the same order as that
    /// list.
    /// </summary>
    public void Shape_Click(int index)
    {
        
        this.CintaMain_MeshEditor.AddShapeFromTextAsset(Shapes[index]);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}

/// <summary>
/// A shape asset paired with the layer that should be active when it is added.
/// </summary>
[Serializable]
public class ShapesFromSVG
{
    public TextAsset Shape;
    public int CapaActiva;

}
