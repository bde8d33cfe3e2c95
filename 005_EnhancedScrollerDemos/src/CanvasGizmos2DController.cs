using I2.Loc;
using TMPro;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
#if false // second copy of Gizmos2DType; Gizmos2DType is built from 005_EnhancedScrollerDemos/src/UI_SixEasyRoadsEditor.cs
public enum Gizmos2DType { Carpeta, Rayo, Spot, Upd };
#endif
/// <summary>
/// Floating label that follows a scene object at Offset and turns to face the main camera each
/// update while visible.
/// </summary>
public class CanvasGizmos2DController : MonoBehaviour
{
    public Asset Asset;
    public Vector3 Offset = new Vector3(0, 0.25f, 0);
    public float MultiplicadorSize = 0.50f;
    public float MaxSize = 2;
    public Gizmos2DType Tipo;
    /// <summary>
    /// Hooks the given collider's mouse-up to the asset's DrawPoligonPTW controller, so clicking
    /// the label acts like clicking the object.
    /// </summary>
    internal void Init(Asset asset, Transform Transform, ColliderControllerPTW CC,string LabelText)
    {
        Asset = asset;
        gameObject.SetActive(true);
        ObjetoTransform = Transform;
        Transformada = transform;
        CC. MouseUp_EventThis += Asset.DrawPoligonPTW_Controller.CC_MouseUp_EventThis;
        CC.Objeto = Asset.DrawPoligonPTW_Controller.Objeto;
        CC.DrawPoligonPTW_Objeto = Asset.DrawPoligonPTW_Controller.gameObject;
        this.CC = CC;
        asset.AssetMesh.AddColliders(CC, GetComponentInChildren<MeshFilter>(), GetComponentInChildren<MeshRenderer>());
        SetLabelText(LabelText);
        Visible(asset.VisibleGizmo);
    }
    public Transform ObjetoTransform;
    public Transform Transformada;
    public ColliderControllerPTW CC;
    /// <summary>
    /// Does nothing while hidden, so hidden labels cost no per-frame transform work.
    /// </summary>
    internal void UpdatePTW()
    {
        if (_visible)
        {
            Transformada.position = ObjetoTransform.position + Offset;
            Transform camtf = helperPTW.CamaraPrincipalTransformada1(false);
            Transformada.LookAt(camtf, Vector3.up);
        }
        
    }
    /// <summary>
    /// Unregisters from the shared list and the mouse-up event before destroying, so no later
    /// update or click reaches a destroyed object.
    /// </summary>
    internal void Dispose()
    {
        helperPTW.CintaMain_MeshEditor.RemoveGizmos2dController(this);
        CC.MouseUp_EventThis -= Asset.DrawPoligonPTW_Controller.CC_MouseUp_EventThis;
        DestroyImmediate(gameObject);
    }
    internal void BloquearObjetoSeleccion(bool valor)
    {
        CC.enabled = !valor;
    }
    public TextMeshProUGUI Label;
    public bool _visible;
    /// <summary>
    /// The label shows only when both the caller and the asset allow it; Visible(true) still stays
    /// hidden if Asset.VisibleGizmo is false.
    /// </summary>
    internal void Visible(bool valor)
    {
        _visible = (valor&&Asset.VisibleGizmo);
        gameObject.SetActive(valor && Asset.VisibleGizmo);
    }
    internal void ExitPlayMode()
    {
        Visible(Asset.VisibleGizmo);
    }

    internal void EnterPlayMode()
    {
        Visible(false);
    }

    internal void SetLabelText(string LabelText)
    {
        if (Label != null)
        {
            Label.text = LabelText;
        }
    }
}
