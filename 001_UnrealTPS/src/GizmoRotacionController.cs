/*
 * Drives a clickable orientation cube that a separate camera renders, turned to match the main
 * camera, with the face under the pointer highlighted. Each frame the panel controller in
 * GizmoRotacionRenderTexureController sends a pointer position to UpdateTouch. UpdateTouch
 * raycasts through CamaraGizmo and passes any layer-31 hit to SeleccionarGizmo, which highlights
 * and names it. PointerClick raises GizmoRotacionClickEvent with the hovered face and the main
 * camera by reference, then marks a rotation as running. FinAnimacion ends that rotation and hides
 * the reached face's object. EulerAnglesCamara and AnimandoRotacion persist across these calls, so
 * camera turns made elsewhere can be told apart from turns made through the gizmo.
 */
using UnityEngine;
using UnityEngine.UI;

public class GizmoRotacionController : MonoBehaviour
{
    public GameObject CanvasGizmoRotacionCamara;
    public Text LabelGizmoRotation;
    public Text LabelGizmoRotationSeleccionado;
    public Text Cammode;

    public Camera CamaraPrincipal;

    public Camera CamaraGizmo;
    public GameObject CuboRotacion;
    public GizmoRotacionRenderTexureController GizmoScreen;
    public Vector3 Position;
    public Vector3 MousepositionToGizmoImagePosition1;
    public GameObject Gizmoseleccionado;
    public Color ColorGizmoSeleccionado;
    public Color ColorOver = Color.yellow;
    public GizmoRotacionTipo GizmoSeleccionadoTipoOver;
    public GizmoRotacionTipo GizmoSeleccionadoClick = GizmoRotacionTipo.Front;

    /// <summary>
    /// Only colliders on this layer count as gizmo hits in UpdateTouch; a hit on any other layer is
    /// handled like a miss.
    /// </summary>
    private const int LayerGizmoRotacion = 31;
    /// <summary>
    /// FinAnimacion indexes this array by the integer value of GizmoRotacionTipo, so element i must
    /// be the object for the face whose enum value is i.
    /// </summary>
    public GameObject[] Gizmos;
    /// <summary>
    /// Main camera angles as last seen; a difference in UpdateTouch means the camera was turned by
    /// something other than a gizmo animation.
    /// </summary>
    private Vector3 EulerAnglesCamara;
    /// <summary>
    /// True from PointerClick until FinAnimacion; while it is set, camera angle changes make the
    /// cube follow instead of resetting the selection.
    /// </summary>
    private bool AnimandoRotacion;
    /// <summary>
    /// Handlers receive the camera by ref, so they may replace the CamaraPrincipal reference
    /// itself, not just move the camera.
    /// </summary>
    public delegate void GizmoRotacionClick(GizmoRotacionTipo gizmo, ref Camera Camera);
    public event GizmoRotacionClick GizmoRotacionClickEvent;

    public void Awake()
    {
        // Gives the camera a fixed start orientation and copies it into EulerAnglesCamara, so the
        // first UpdateTouch sees no change and keeps the initial Front click selection instead of
        // resetting it to Null.
        CamaraPrincipal.transform.eulerAngles = new Vector3(0f, 1f * 0.000010f, 0f);
        EulerAnglesCamara = CamaraPrincipal.transform.eulerAngles;
    }

    private void Start()
    {
        // Registers this controller with the panel, whose pointer events and per-frame Update call
        // into it through this field.
        GizmoScreen.GizmoRotacion = this;
        LabelGizmoRotation.text = GizmoTypetoName(GizmoSeleccionadoTipoOver);
        LabelGizmoRotation.gameObject.SetActive(false);
        Cammode.text = CamaraPrincipal.orthographic ? "Orthographic" : "Perspective";
    }

    public void UpdateTouch(Vector3 Position)
    {
        if (CamaraPrincipal != null)
        {
            // The camera turned since the last call with no animation running, so the clicked face
            // no longer applies: every face is shown again, the selection label is cleared and the
            // cube is realigned.
            if (EulerAnglesCamara != CamaraPrincipal.transform.eulerAngles && !AnimandoRotacion)
            {
                GizmoSeleccionadoClick = GizmoRotacionTipo.Null;
                for (int i = 0; i < Gizmos.Length; i++)
                {
                    Gizmos[i].SetActive(true);
                }
                LabelGizmoRotationSeleccionado.text = "";
                CuboRotacion.transform.eulerAngles = CamaraPrincipal.transform.eulerAngles;
            }
        }
        // During an animation the cube copies the camera on every call, so both turn together.
        if (AnimandoRotacion) { CuboRotacion.transform.eulerAngles = CamaraPrincipal.transform.eulerAngles; }
        Ray Ray;
        this.Position = Position;
        // Recorded before the raycast so the next call compares against this frame's angles.
        EulerAnglesCamara = CamaraPrincipal.transform.eulerAngles;
        // The position is in pixels relative to the gizmo image, as sent by the panel, and the ray
        // starts from the gizmo camera, not the main one.
        Ray = CamaraGizmo.ScreenPointToRay(Position);
        RaycastHit Hit;
        // The raycast hits all layers and returns the nearest collider, so a closer collider on
        // another layer blocks the gizmo and counts as a miss.
        if (Physics.Raycast(Ray.origin, Ray.direction * 10, out Hit) && Hit.collider.gameObject.layer == LayerGizmoRotacion)
        {
            SeleccionarGizmo(Hit.collider.gameObject);
        }
        else
        {
            SeleccionarGizmo(null);
            LabelGizmoRotation.text = "";
        }
    }

    public void PointerClick()
    {
        // Clicking the cube body leaves the faces and the selection label as they are; any other
        // type, Null included, shows every face again and writes its name, which is empty for
        // Null.
        if (GizmoSeleccionadoTipoOver != GizmoRotacionTipo.Cubo)
        {
            for (int i = 0; i < Gizmos.Length; i++)
            {
                Gizmos[i].SetActive(true);
            }
            LabelGizmoRotationSeleccionado.text = (GizmoTypetoName(GizmoSeleccionadoTipoOver));
        }

        // Raised even when nothing is hovered, in which case the type passed is
        // GizmoRotacionTipo.Null.
        if (GizmoRotacionClickEvent != null)
        {
            GizmoRotacionClickEvent(GizmoSeleccionadoTipoOver, ref CamaraPrincipal);
        }
        GizmoSeleccionadoClick = GizmoSeleccionadoTipoOver;
        // Read after the event because a handler may have switched the projection or swapped the
        // camera.
        Cammode.text = CamaraPrincipal.orthographic ? "Orthographic" : "Perspective";
        EulerAnglesCamara = CamaraPrincipal.gameObject.transform.eulerAngles;
        // Stays true until FinAnimacion is called; until then UpdateTouch never treats camera
        // movement as a manual turn.
        AnimandoRotacion = true;
    }

    /// <summary>
    /// Ends a rotation started by PointerClick: it resyncs the stored angles and the cube to the
    /// camera, then hides the reached face's object. The parameter shadows the field of the same
    /// name.
    /// </summary>
    public void FinAnimacion(GizmoRotacionTipo GizmoSeleccionadoTipoOver)
    {
        EulerAnglesCamara = CamaraPrincipal.transform.eulerAngles;
        CuboRotacion.transform.eulerAngles = CamaraPrincipal.transform.eulerAngles;
        AnimandoRotacion = false;
        switch (GizmoSeleccionadoTipoOver)
        {
            default:
                break;
            case GizmoRotacionTipo.Up:
                // Every face case indexes Gizmos by the enum value, so a type with value 2 hides
                // Gizmos[2]; Null and unlisted values hide nothing.
                Gizmos[(int)GizmoSeleccionadoTipoOver].SetActive(false);
                break;
            case GizmoRotacionTipo.Down:
                Gizmos[(int)GizmoSeleccionadoTipoOver].SetActive(false);
                break;
            case GizmoRotacionTipo.Front:
                Gizmos[(int)GizmoSeleccionadoTipoOver].SetActive(false);
                break;
            case GizmoRotacionTipo.Back:
                Gizmos[(int)GizmoSeleccionadoTipoOver].SetActive(false);
                break;
            case GizmoRotacionTipo.Left:
                Gizmos[(int)GizmoSeleccionadoTipoOver].SetActive(false);
                break;
            case GizmoRotacionTipo.Rigth:
                Gizmos[(int)GizmoSeleccionadoTipoOver].SetActive(false);
                break;
            case GizmoRotacionTipo.Cubo:
                Gizmos[(int)GizmoSeleccionadoTipoOver].SetActive(false);
                break;
            case GizmoRotacionTipo.Null:
                break;
        }
    }

    public void PointerExit()
    {
        SeleccionarGizmo(null);
        LabelGizmoRotation.text = "";
    }

    internal void OnPointerEnter()
    {
        LabelGizmoRotation.gameObject.SetActive(true);
    }

    /// <summary>
    /// Moves the hover highlight: the previous object gets back its saved colour, and the new one
    /// has its own colour saved before it is painted ColorOver. The new object's name then sets the
    /// hover type and label, and passing null resets the hover type to Null.
    /// </summary>
    public void SeleccionarGizmo(GameObject Gizmo)
    {
        try
        {
            // For the same object as last time there is nothing to do, which also keeps ColorOver
            // from being saved as the object's original colour.
            if (Gizmoseleccionado != Gizmo)
            {
                if (Gizmoseleccionado != null)
                {
                    Gizmoseleccionado.GetComponent<MeshRenderer>().material.color = ColorGizmoSeleccionado;
                }
                if (Gizmo != null)
                {
                    ColorGizmoSeleccionado = Gizmo.GetComponent<MeshRenderer>().material.color;
                    Gizmo.GetComponent<MeshRenderer>().material.color = ColorOver;
                    // Matching uses the GameObject name, so face objects must be named exactly
                    // these strings.
                    switch (Gizmo.name)
                    {

                        case ("Up"):
                            GizmoSeleccionadoTipoOver = GizmoRotacionTipo.Up;
                            LabelGizmoRotation.text = GizmoTypetoName(GizmoSeleccionadoTipoOver);
                            break;
                        case ("Front"):
                            GizmoSeleccionadoTipoOver = GizmoRotacionTipo.Front;
                            LabelGizmoRotation.text = GizmoTypetoName(GizmoSeleccionadoTipoOver);
                            break;
                        case ("Rigth"):
                            GizmoSeleccionadoTipoOver = GizmoRotacionTipo.Rigth;
                            LabelGizmoRotation.text = GizmoTypetoName(GizmoSeleccionadoTipoOver);
                            break;
                        case ("Cubo"):
                            GizmoSeleccionadoTipoOver = GizmoRotacionTipo.Cubo;
                            LabelGizmoRotation.text = GizmoTypetoName(GizmoSeleccionadoTipoOver);
                            break;
                        case ("Down"):
                            GizmoSeleccionadoTipoOver = GizmoRotacionTipo.Down;
                            LabelGizmoRotation.text = GizmoTypetoName(GizmoSeleccionadoTipoOver);
                            break;
                        case ("Left"):
                            GizmoSeleccionadoTipoOver = GizmoRotacionTipo.Left;
                            LabelGizmoRotation.text = GizmoTypetoName(GizmoSeleccionadoTipoOver);
                            break;
                        case ("Back"):
                            GizmoSeleccionadoTipoOver = GizmoRotacionTipo.Back;
                            LabelGizmoRotation.text = GizmoTypetoName(GizmoSeleccionadoTipoOver);
                            break;
                        // An unmatched name keeps the previous hover type and label, although the
                        // object is still highlighted and stored as hovered.
                        default:
                            break;
                    }
                }
                else { GizmoSeleccionadoTipoOver = GizmoRotacionTipo.Null; }
                Gizmoseleccionado = Gizmo;
            }
        }
        catch (System.Exception)
        {
        }
    }


    /// <summary>
    /// Gives the label text for each type: Up reads as Top and Cubo as Cam Mode, while Null and
    /// unlisted values give an empty string.
    /// </summary>
    public string GizmoTypetoName(GizmoRotacionTipo GizmoRotacionTipo)
    {
        switch (GizmoRotacionTipo)
        {
            case GizmoRotacionTipo.Null:
                return "";
            case GizmoRotacionTipo.Up:
                return "Top";
            case GizmoRotacionTipo.Down:
                return "Down";
            case GizmoRotacionTipo.Front:
                return "Front";
            case GizmoRotacionTipo.Back:
                return "Back";
            case GizmoRotacionTipo.Left:
                return "Left";
            case GizmoRotacionTipo.Rigth:
                return "Rigth";
            case GizmoRotacionTipo.Cubo:
                return "Cam Mode";
            default:
                return "";
        }
    }

    public void Hide()
    {
        CanvasGizmoRotacionCamara.SetActive(false);
    }

    public void Show()
    {
        CanvasGizmoRotacionCamara.SetActive(true);
    }
}
