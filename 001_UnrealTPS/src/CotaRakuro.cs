/*
 * Holds a line renderer and text label found among its children; Init gives both a fixed thin grey
 * look with the label reading 0.
 */
using UnityEngine;


public class CotaRakuro : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public TextMesh LabelCota;

    private void Awake()
    {
        if (lineRenderer == null)
            lineRenderer = this.gameObject.GetComponentInChildren<LineRenderer>();
        if (LabelCota == null)
            LabelCota = this.gameObject.GetComponentInChildren<TextMesh>();
    }

    public void Init(Material LineRendererMaterial)
    {

        // Fills any unassigned references, so Init works even before Unity has run Awake.
        Awake();
        lineRenderer.sortingLayerID = 0;
        lineRenderer.sharedMaterial = LineRendererMaterial;


        lineRenderer.endWidth = 0.001f;
        lineRenderer.startWidth = 0.001f;
        lineRenderer.widthMultiplier = 0.05f;

        LabelCota.text = "0";
        LabelCota.characterSize = 0.026f;

        // Because this sets sharedMaterial, it turns the passed material itself grey for every
        // renderer using it.
        lineRenderer.sharedMaterial.color = Color.grey;
    }

}
