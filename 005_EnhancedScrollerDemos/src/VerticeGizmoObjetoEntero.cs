/*
 * Vertex gizmo variant that stands for the whole object. It marks itself as such on Start and adds
 * a SeleccionableRuntimeTransformController on demand to supply bounds. It turns off the base
 * hover and click behaviour with empty overrides. In AwakeInt it takes its first child as Pivot
 * and makes sure a VerticePivot0 child exists at the local origin.
 */
using PorralCore;
using UnityEngine;
using static AssetMesh;

public class VerticeGizmoObjetoEntero : VerticeGizmoPTW
{

    public Transform VerticePivot0;
    public Transform Pivot;
    public SeleccionableRuntimeTransformController SeleccionableRuntimeTransformController;

    public Bounds Bounds
    {
        get
        {
            if (SeleccionableRuntimeTransformController == null)
            {
                // InitPTW fills the field only when it has to add the component itself.
                InitPTW();
            }
            return SeleccionableRuntimeTransformController.Bounds;
        }
    }
    private void Start()
    {
        VerticeObjetoEntero = true;
    }

    public void InitPTW()
    {
        if (gameObject.GetComponent<SeleccionableRuntimeTransformController>() == null)
        {           
            SeleccionableRuntimeTransformController = gameObject.AddComponent<SeleccionableRuntimeTransformController>();
            SeleccionableRuntimeTransformController.Init(helperPTW.BoundBox);
        }
    }
    public void OnEnable()
    {
        // Renderers are collected again only once the base class reports that it has been
        // initialised.
        if (Inicializado)
        {
            this.UpdateMeshRenderes();
        }
    }

    /// <summary>
    /// These empty overrides replace the base hover highlight and the look-at on release.
    /// </summary>
    public override void OnMouseEnter()
    {
    }
    public override void OnMouseExit()
    {
    }

    public override void OnMouseUp()
    {
    }

    public override void AwakeInt() // Al inicio
    {

        base.AwakeInt();
        if (transform.childCount > 0)
        {
            // The first child, if there is one, becomes the pivot, and its transform is reset.
            this.Pivot = this.transform.GetChild(0);
            // Reseteamos la rotacion y la posicion
            TransformExtensions.RePairTransform(this.Pivot);
        }

        if (VerticePivot0.IsNull())
        {
            // Created on demand as a child at local position zero.
            this.VerticePivot0 = new GameObject("VerticePivot0").transform;
            this.VerticePivot0.SetParent(this.gameObject.transform);
            VerticePivot0.localPosition = Vector3.zero;
        }
    }
}
