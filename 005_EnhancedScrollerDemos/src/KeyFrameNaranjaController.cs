/*
 * Drives a clickable marker for one path key. init places it at the key's position, snapping it to
 * the asset's colliders if required, and Update rescales it each frame by its distance from the
 * camera. Its colour follows hover, selection and start/end state. The Seleccionado setter keeps
 * helperPTW.KeysNaranjasSeleccionadas in step with the flag. After a gizmo drag, ActualizarDrag
 * writes the marker's world position back into the key, expressed in the asset path's local space.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using UnityEngine;

public class KeyFrameNaranjaController : MonoBehaviour
{
    public Key key;
    public Asset Asset;


    public Transform Transform;
    public Material Material;
    public float Multiplicador = 0.05f;
    public Vector3 LossyScale;



    private bool _seleccionado;


    public Color ColorSeleccionado = Color.yellow;
    public Color ColorOver = Color.green;


    private Color ColorNormal;
    private Color ColorNormalInicial;

    /// <summary>
    /// -1 marks "not captured yet", so the first EsKeyInicioFinal assignment saves the base
    /// multiplier once; repeated toggles then never compound the division.
    /// </summary>
    private float _multipliadorInicial = -1;


    public Vector3 DeltaPosition;
    public Vector3 Position0 = Vector3.zero;

    public bool EsKeyInicioFinal
    {
        get { return _EskeyInicioFinal; }
        set
        {
            if (_multipliadorInicial == -1) _multipliadorInicial = Multiplicador;
            _EskeyInicioFinal = value;
            if (_EskeyInicioFinal)
            {
                ColorNormal = Color.yellow;
                // Start and end markers are drawn smaller, for example 0.05 / 2.5 = 0.02, with the
                // base value restored when the flag is cleared.
                Multiplicador = _multipliadorInicial / 2.5f;
            }
            else
            {
                ColorNormal = ColorNormalInicial;
                Multiplicador = _multipliadorInicial;
            }
            // Relies on Material having been fetched by Awake already; unlike the Seleccionado
            // setter, this setter does not call Awake itself.
            Material.color = ColorNormal;
        }
    }

    public bool _EskeyInicioFinal;
    public bool SoloTraslacion;

    public bool Seleccionado
    {
        get
        {
            return _seleccionado;
        }
        set
        {
            _seleccionado = value;
            if (Material == null)
            {
                // Covers selection being set before Unity has run Awake, by fetching the material
                // and colours on demand.
                Awake();
            }

            Material.color = value ? ColorSeleccionado : ColorNormal;




            // After every change the shared selection list is updated and the helper is told to
            // refresh from it.
            if (_seleccionado) helperPTW.KeysNaranjasSeleccionadas.AddIfnoExist(this);
            else helperPTW.KeysNaranjasSeleccionadas.Remove(this);
            helperPTW.UpdateKeysNaranjasSeleccionadas();
        }
    }
    public bool Sobre
    {
        // Priority is hover, then selected, then the normal colour.
        set { Material.color = value ? ColorOver : _seleccionado ? ColorSeleccionado : ColorNormal; }
    }
    public void Awake()
    {
        // Renderer.material gives this renderer its own material instance, so colour changes
        // affect only this marker.
        Material = GetComponent<MeshRenderer>().material;
        ColorNormal = Material.color;
        // The starting colour is kept so it can be restored when the marker stops being a
        // start/end key.
        ColorNormalInicial = ColorNormal;
    }

    /// <summary>
    /// Does not reparent; it only shows the marker when a parent is given and hides it on null.
    /// </summary>
    public void SetParent(Transform padre)
    {
        gameObject.SetActive(padre != null);
    }



    #region Seleccion
    #region EventoClickfuera
    public delegate void ColliderControllerPTW_MouseUpThis(KeyFrameNaranjaController Este);
    public event ColliderControllerPTW_MouseUpThis MouseUp_EventThis = null;
    /// <summary>
    /// PathObjectController checks this flag so a pooled marker is subscribed only once.
    /// </summary>
    public bool MouseUp_EventThisAplicado { get { return MouseUp_EventThis != null; } }
    #endregion
    #region Eventos Mouse

    void OnMouseDown()
    {
        // Clicks are ignored while the pointer is over UI or a gizmo, or while this component is
        // disabled.
        if (!OverGUI.NewUIPointerOver_IncludeGizmo && !OverGUI.NewUIPointerOver_and_BottonDown && enabled)
        {
            // With Control held a click toggles selection; otherwise it always selects.
            if (InputPTW.Control) Seleccionado = !Seleccionado;
            else Seleccionado = true;


            // The flag is raised only while the click is being handled. Subscriber exceptions are
            // swallowed so that it is always lowered again below.
            HelperCache.SeleccionandoKeyNaranja = true;
            if (MouseUp_EventThis != null)
            {
                try
                {
                    MouseUp_EventThis?.Invoke(this);
                }
                catch (Exception)
                {

                }
            }
            else if (_seleccionado)
            {
                // With no subscriber, a selected marker adds itself and activates the gizmo directly.
                helperPTW.KeysNaranjasSeleccionadas.AddIfnoExist(this);
                helperPTW.CintaMain_MeshEditor.SeleccionarObjeto_ActiveGizmo(gameObject, true);
            }
            HelperCache.SeleccionandoKeyNaranja = false;

        }
    }

    public void OnMouseUpAsButton()
    {

    }



    public delegate void KeyDraggin( Vector3 deltaDrag);
    public event KeyDraggin Dragging;

    private void OnMouseEnter()
    {
        // Hover highlighting is suppressed while the pointer is over UI or a gizmo.
        if (!OverGUI.NewUIPointerOver_IncludeGizmo)
        {
            Sobre = true;
        }
        else Sobre = false;
    }
    private void OnMouseExit()
    {
        Sobre = false;
    }
    #endregion
    #endregion

    internal Vector3 position
    {
        get
        {
            return Transform.position;
        }
        set
        {
            Transform.position = value;
        }
    }
    internal Vector3 localPosition
    {
        get
        {
            return Transform.localPosition;
        }
        set
        {
            Transform.localPosition = value;
        }
    }

    /// <summary>
    /// The world position is set while the marker is temporarily under Padre, and SetParent keeps
    /// world position by default. The original parent is then restored without moving the marker.
    /// </summary>
    public void init(Key key, Transform Padre, AssetBase Asset1)
    {
        this.key = key;
        this.Asset = (Asset)Asset1;



        Transform Padre1 = transform.parent;

        transform.SetParent(Padre);
        transform.position = key.Position;
        if (key.PegadoalSuelo) transform.position = PegadoAlSuelo.Calcular(transform.position, Asset.AssetMesh.Colliders);

        transform.SetParent(Padre1);

        // A zero scale would make the division below produce infinities.
        if (transform.localScale == Vector3.zero) transform.localScale = Vector3.one;
        // Ratio of local to world scale per axis, for example local 1 and lossy 2 gives 0.5.
        // Update uses it to turn a wanted world size into a local scale.
        LossyScale = transform.localScale.DividirComponentes(transform.lossyScale);
    }

    public void Update()
    {

        // Keeps roughly constant on-screen size. At 20 units from the camera with Multiplicador
        // 0.05, the wanted world scale is 1, and local scale is LossyScale times 1. Uses the
        // Transform field, not the component's own transform.
        Transform.localScale = LossyScale.MultiplicarComponentes(Vector3.one * Vector3.Distance(Transform.position, helperPTW.CamaraPrincipal_3D.transform.position) * Multiplicador);
    }

    /// <summary>
    /// Expects the gizmo to have moved Transform already. It re-snaps to the ground if required,
    /// then stores the key's position in path space and marks the asset as moved.
    /// </summary>
    internal void ActualizarDrag(Vector3 deltaTraslationDrag)
    {
        if (key.PegadoalSuelo) Transform.position = PegadoAlSuelo.Calcular(Transform.position, Asset.AssetMesh.Colliders);

        key.LocalPosition = ToPathLocalposition(Transform.position);

        helperPTW.AssetsKeysNaranjasMovidas.Add(Asset.DrawPoligonPTW_Controller);
    }

    /// <summary>
    /// Converts a world point into the local space of the asset's VerticeAnimacion_Rojo transform.
    /// </summary>
    public Vector3 ToPathLocalposition(Vector3 pos)
    {
        Matrix4x4 matrix = Asset.VerticeAnimacion_Rojo.worldToLocalMatrix;

        return matrix.MultiplyPoint3x4(pos);
    }

    internal void DragRotationStart()
    {
        Position0 = Transform.position;
    }

    /// <summary>
    /// Gives the movement since the previous call, then moves the baseline. A marker going from x=1
    /// to x=1.5 yields DeltaPosition.x 0.5, then 0 on an unchanged next call.
    /// </summary>
    internal void DragRotationModificada()
    {
        DeltaPosition = Transform.position - Position0;
        Position0 = Transform.position;
    }

    public void Visible(bool Visible)
    {
        // Any exception from activation is swallowed.
        try
        {
            gameObject.SetActive(Visible);
        }
        catch (Exception)
        {

        }
    }

    internal void Hide()
    {
        Visible(false);
    }

    public void Show()
    {
        Visible(true);
    }

    internal void KeyDrag(Vector3 deltaTraslacion)
    {
        // Forwards the drag delta to Dragging subscribers, if there are any.
        Dragging?.Invoke(deltaTraslacion);
    }
}
