/*
 * Clickable marker placed along a curve by SplinePointPTWController.AddPixel, which sets Padre and
 * Curva. It tints on hover and drag, and a click asks Padre to insert a new point at the marker's
 * world position.
 */
using UnityEngine;

public class PixelController : MonoBehaviour {

    public Color ColorOver = Color.blue;
    public Color ColorDrag = new Color(1, 0.5f, 0f, 1);
    Color ColorNormal;
    Material Material;
    internal SplinePointPTWController Padre;
    public Vector3 position
    {
        get {
            return gameObject.transform.position;
        }
    }

    internal BezierCurveController Curva;

    private void Awake()
    {
        Material = GetComponent<MeshRenderer>().material;
        ColorNormal = Material.color;
    }
    
    private void OnMouseDown()
    {
        Padre.ConvertirEnPointDrag(this);
    }
    
    private void OnMouseEnter()
    {
        Material.color = ColorOver;
    }

    private void OnMouseExit()
    {
        Material.color = ColorNormal;
    }

    private void OnMouseDrag()
    {
        Material.color = ColorDrag;
    }


}
