/*
 * Colours a clickable mesh handle by pointer state: the hover colour on enter, the drag colour
 * while dragged, and the normal colour on exit. Seleccionado keeps the hover colour after the
 * pointer leaves, and Padre links the handle back to the controller that owns it, so the drag code
 * can find it.
 */
using UnityEngine;

public class BezierPointDrag : MonoBehaviour 
{
    public Color ColorOver = Color.blue;
    public Color ColorDrag = new Color(1,0.5f,0f,1);
    Color ColorNormal;
    Material Material;
    public Vector3 OriginalScale;
    public MonoBehaviour Padre;
    bool _seleccionado;
    public bool VerticeObjetoEntero;
    public bool Seleccionado
    {
        get
        {
            return _seleccionado;
        }
        set
        {
            _seleccionado = value;
            SetSelected(_seleccionado);

            // Snapshots the current scale each time the selection is set, whether it is turned on
            // or off.
            OriginalScale = transform.localScale;

        }
    }

    public virtual void Awake()
    {
        Material = GetComponent<MeshRenderer>().material;
        ColorNormal = Material.color;
    }

    void SetSelected(bool value)
    {
        if (value)
        {
            Material.color = ColorOver;
        }
        else
        {
            Material.color = ColorNormal;
        }
    }

    void OnMouseEnter()
    {
        SetSelected(true);
    }
    void OnMouseExit()
    {
        // Leaving keeps the hover or drag colour while the left button is held or the handle is
        // selected.
        if (!Input.GetMouseButton(0)&&!_seleccionado)
        {
            Material.color = ColorNormal;
        }
    }
    void OnMouseDrag()
    {
        Material.color = ColorDrag;
    }

    public void SetColor(Color color)
    {
        ColorNormal = color;
    }
}
