/*
 * Draws distance dimensions around an object. Each frame it casts rays from the object's position
 * along forward, right and up and their opposites, using the object's own axes when LocalGizmo is
 * set and world axes otherwise, and turns each hit into a line with a text label. With OneSize, a
 * hit on the opposite ray is merged into the axis's primary line and the opposite label is hidden;
 * UpdateInt signals this to OnRenderObjectPTW through the Solo flags. Axis switches, OneSize and
 * Space come in from a CotaLaser through AplicarTo and are saved in an EspecificoLCC XML node.
 */
using ProBuilder2.Common;
using RTEditor_V12;
using System.Text;
using I2.Loc;
using TMPro;
using UIWidgets;
using UnityEngine;
using static ControllerAssets;
using UnityEngine.UI;


public class LaserCotasController : ControllerAssets
{
    public EditorObjectSelection_V12 EditorObjectSelection;



    TimerPTW TimerPTW = new TimerPTW(16, true, true, false);
    public LinePTW LineFoward = new LinePTW();
    public LinePTW LineBackward = new LinePTW();
    public LinePTW LineRigth = new LinePTW();
    public LinePTW LineLeft = new LinePTW();
    public LinePTW LineUp = new LinePTW();
    public LinePTW LineDown = new LinePTW();

    public Color ColorLineas = new Color(0, 0, 0,0.5f);

    public Color ColorFoward = Color.blue;
    public Color ColorRigth = Color.red;
    public Color ColorUp = Color.green;


    public Vector3 Forward;
    public Vector3 Backward;
    public Vector3 Rigth;
    public Vector3 Left;
    public Vector3 Up;
    public Vector3 Down;
    public Vector3 Position;
    public Ray ray;
    public Ray ray1;
    public LayerMask LayerMask;
    /// <summary>
    /// Passed unchanged to every DrawwithDistance call.
    /// </summary>
    public float porcentajeRecta = 0.1f;

    /// <summary>
    /// Position and rotation as of the end of the last UpdateInt.
    /// </summary>
    private Vector3 Position0;
    private Vector3 Rotacion0;
    private Vector3 Escala0;
    /// <summary>
    /// When false, UpdateInt returns at once, but OnRenderObjectPTW still draws the lines left from
    /// the last update.
    /// </summary>
    public bool Enabled = true;
    public bool X = true;
    public bool Y = true;
    public bool Z = true;
    public bool LocalGizmo = true;
    public bool OneSize;
    /// <summary>
    /// Copied into every line's LabelPorcentajePosicion before each draw.
    /// </summary>
    public float Space = 0.2f;
    /// <summary>
    /// Set by EnabledGizmos and cleared on each UpdateInt.
    /// </summary>
    public bool Recalcular;
    public bool inicializado = false;
    /// <summary>
    /// Creates one label per line, six in all, parented to this object; inicializado makes later
    /// OnEnable calls skip this so labels are not duplicated.
    /// </summary>
    private void InicializarText()
    {
        if (!inicializado)
        {
            inicializado = true;
            TextMeshPro Temptemporal;
            Temptemporal = ObjectPTW.Instantiate(helperPTW.CintaMain_MeshEditor.TextMeshProLabel, gameObject.transform);
            Temptemporal.gameObject.AddComponent<NOColliderControllerPTW>();
            Temptemporal.gameObject.SetActive(true);
            LineFoward.Label = Temptemporal;

            Temptemporal = ObjectPTW.Instantiate(helperPTW.CintaMain_MeshEditor.TextMeshProLabel, gameObject.transform);
            Temptemporal.gameObject.AddComponent<NOColliderControllerPTW>();
            Temptemporal.gameObject.SetActive(true);
            LineBackward.Label = Temptemporal;

            Temptemporal = ObjectPTW.Instantiate(helperPTW.CintaMain_MeshEditor.TextMeshProLabel, gameObject.transform);
            Temptemporal.gameObject.AddComponent<NOColliderControllerPTW>();
            Temptemporal.gameObject.SetActive(true);
            LineRigth.Label = Temptemporal;

            Temptemporal = ObjectPTW.Instantiate(helperPTW.CintaMain_MeshEditor.TextMeshProLabel, gameObject.transform);
            Temptemporal.gameObject.AddComponent<NOColliderControllerPTW>();
            Temptemporal.gameObject.SetActive(true);
            LineLeft.Label = Temptemporal;

            Temptemporal = ObjectPTW.Instantiate(helperPTW.CintaMain_MeshEditor.TextMeshProLabel, gameObject.transform);
            Temptemporal.gameObject.AddComponent<NOColliderControllerPTW>();
            Temptemporal.gameObject.SetActive(true);
            LineUp.Label = Temptemporal;

            Temptemporal = ObjectPTW.Instantiate(helperPTW.CintaMain_MeshEditor.TextMeshProLabel, gameObject.transform);
            Temptemporal.gameObject.AddComponent<NOColliderControllerPTW>();
            Temptemporal.gameObject.SetActive(true);
            LineDown.Label = Temptemporal;

        }

    }
    /// <summary>
    /// UpdateInt runs first, so the lines and Solo flags are current when they are drawn in the
    /// same frame.
    /// </summary>
    void Update()
    {
        UpdateInt();
        OnRenderObjectPTW();
    }

    private void OnEnable()
    {

        InicializarText();
    }
    public override void OnRenderObjectPTW()
    {
        Transform t = helperPTW.CamaraPrincipalTransformada;

        LineFoward.LabelPorcentajePosicion = Space;
        LineDown.LabelPorcentajePosicion = Space;
        LineUp.LabelPorcentajePosicion = Space;
        LineLeft.LabelPorcentajePosicion = Space;
        LineRigth.LabelPorcentajePosicion = Space;
        LineBackward.LabelPorcentajePosicion = Space;


        // Without OneSize, both lines of an enabled axis are drawn; a disabled axis only has its
        // labels hidden.
        if (!OneSize)
        {
            if (Z)
            {
                LineFoward.DrawwithDistance(porcentajeRecta, t);
                LineBackward.DrawwithDistance(porcentajeRecta, t);

            }
            else
            {
                LineFoward.DisableLabel();
                LineBackward.DisableLabel();
            }
            if (X)
            {
                LineRigth.DrawwithDistance(porcentajeRecta, t);
                LineLeft.DrawwithDistance(porcentajeRecta, t);
            }
            else
            {
                LineRigth.DisableLabel();
                LineLeft.DisableLabel();
            }

            if (Y)
            {
                LineUp.DrawwithDistance(porcentajeRecta, t);
                LineDown.DrawwithDistance(porcentajeRecta, t);
            }
            else
            {
                LineUp.DisableLabel();
                LineDown.DisableLabel();
            }

        }
        else
        {
            // With OneSize, the opposite line is skipped when its hit was merged into the primary
            // line.
            if (Z)
            {
                LineFoward.DrawwithDistance(porcentajeRecta, t);
                if (SoloFordward)
                {
                    LineBackward.DisableLabel();
                }
                else
                {
                    LineBackward.DrawwithDistance(porcentajeRecta, t);
                }
                

            }
            else
            {
                LineFoward.DisableLabel();
                LineBackward.DisableLabel();
            }
            if (X)
            {
                LineRigth.DrawwithDistance(porcentajeRecta, t);
                if (SoloRight)
                {
                    LineLeft.DisableLabel();
                }
                else
                {
                    LineLeft.DrawwithDistance(porcentajeRecta, t);
                }
                
            }
            else
            {
                LineRigth.DisableLabel();
                LineLeft.DisableLabel();
            }

            if (Y)
            {
                LineUp.DrawwithDistance(porcentajeRecta, t);
                if (SoloUp)
                {
                    LineDown.DisableLabel();
                }
                else
                {
                    LineDown.DrawwithDistance(porcentajeRecta, t);
                }
                
            }
            else
            {
                LineUp.DisableLabel();
                LineDown.DisableLabel();
            }


        }


    }
    /// <summary>
    /// Reset at the start of each UpdateInt and set when OneSize merged that axis's opposite hit,
    /// telling OnRenderObjectPTW to hide the opposite label.
    /// </summary>
    bool SoloRight = false;
    bool SoloUp = false;
    bool SoloFordward = false;
    private void UpdateInt()
    {
        if (!Enabled)
            return;

        SoloRight = false;
        SoloUp = false;
        SoloFordward = false;
        Position = gameObject.transform.position;
        Recalcular = false;
        if (LocalGizmo)
        {
            Forward = gameObject.transform.forward;
        }
        else
        {
            Forward = Vector3.forward;
        }


        // A records whether the forward ray hit, which decides below whether the merged line keeps
        // its own far end.
        var A = UpdateCotas(Forward, ref LineFoward, ColorFoward);
        Backward = -1 * Forward;

        // The backward ray is cast even without OneSize, since the call comes before the && test.
        // Example: with the object at z = 0, a forward hit at z = 3 and a backward hit at z = -2,
        // LineFoward keeps A = 3 and takes B = -2, giving one 5-unit line. If the forward ray
        // missed, A becomes the origin instead.
        if (UpdateCotas(Backward, ref LineBackward,ColorFoward) && OneSize)
        {
            if (!A)
            {
                LineFoward.A = LineBackward.B;
            }
                LineFoward.B = LineBackward.A;

            
            SoloFordward = true;
        }


        if (LocalGizmo)
        {
            Rigth = gameObject.transform.right;
        }
        else
        {
            Rigth = Vector3.right;
        }

        // The right/left and up/down pairs repeat the forward merge; their different order of
        // assigning A and B gives the same result.
        A = UpdateCotas(Rigth, ref LineRigth, ColorRigth);
        Left = Rigth * -1;
        if (UpdateCotas(Left, ref LineLeft, ColorRigth) && OneSize)
        {
            
            LineRigth.B = LineLeft.A;

            if (!A)
            {
                LineRigth.A = LineLeft.B;
            }
                
            SoloRight = true;
        }



        if (LocalGizmo)
        {
            Up = gameObject.transform.up;
        }
        else
        {
            Up = Vector3.up;
        }

        A = UpdateCotas(Up, ref LineUp, ColorUp);
        Down = Up * -1;
        if (UpdateCotas(Down, ref LineDown, ColorUp) && OneSize)
        {
            LineUp.B = LineDown.A;
            if (!A)
            {
                LineUp.A = LineDown.B;
            }
                
            SoloUp = true;
        }


        Position0 = Position;
        Rotacion0 = gameObject.transform.localEulerAngles;
    }


    /// <summary>
    /// The empty override means the base Awake does not run for this controller; labels are created
    /// in OnEnable instead.
    /// </summary>
    public override void Awake()
    {
    }

    /// <summary>
    /// Resets the line and sets its colour, then casts from Position up to 500 units against
    /// LayerMask. On a hit, A is the hit point, B is the origin and the method returns true; on a
    /// miss it returns false with the line left reset. Position must already be set for this frame.
    /// </summary>
    public bool UpdateCotas(Vector3 Direccion, ref LinePTW line,Color Color)
    {
        line.Reset();
        ray = new Ray(Position, Direccion);
        line.Color = Color;
        if (Physics.Raycast(ray, out RaycastHit hitInfo, 500, LayerMask.value))
        {
            line.A = hitInfo.point;
            line.B = Position;
            return true;
        }
        return false;
    }


    /// <summary>
    /// Stores the axis switches, OneSize and Space, flags Recalcular and enables the component, so
    /// applying settings also turns measuring on.
    /// </summary>
    public void EnabledGizmos(bool X, bool Y, bool Z, bool LocalGizmo, bool ActivargizmoDimensions, bool OneSize, float space)
    {
        this.X = X;
        this.Y = Y;
        this.Z = Z;
        this.LocalGizmo = LocalGizmo;
        Recalcular = true;
        enabled = true;
        this.OneSize = OneSize;
        Space = space;
    }

    internal void AplicarTo(CotaLaser cotaLaser)
    {
        EnabledGizmos(cotaLaser.X, cotaLaser.Y, cotaLaser.Z, cotaLaser.LocalGizmo, cotaLaser.enabled, cotaLaser.OneSize, cotaLaser.Space);
    }
    /// <summary>
    /// Copies the current settings into cotaLaser and always marks it enabled.
    /// </summary>
    internal void FromAsset(CotaLaser cotaLaser)
    {
        cotaLaser.X = X;
        cotaLaser.Y = Y;
        cotaLaser.Z = Z;
        cotaLaser.LocalGizmo = LocalGizmo;
        cotaLaser.enabled = true;
        cotaLaser.OneSize = OneSize;
        cotaLaser.Space = Space;
    }
    /// <summary>
    /// Builds a CotaLaser for the asset's GameObject, fills it from the asset and wraps its XML in
    /// an EspecificoLCC node.
    /// </summary>
    public override StringBuilder ToXML_Especifico()
    {
        PTW_XML xML = new PTW_XML();
        CotaLaser C = new CotaLaser ( Asset.GameObject, false, null);
        C.FromAsset(Asset);
        xML.CrearNodo("",C.ToXML(),true);
        return xML.CrearNodoFinal("EspecificoLCC", xML.XML);
    }

    public override void FromXML_Especifico(StringBuilder xml)
    {
        PTW_XML C = new PTW_XML(xml);
        CotaLaser T = new CotaLaser( Asset.GameObject, false, null);
        // An empty string means the node was absent; then nothing is applied and the current
        // settings stay.
        var s= C.Nodo("EspecificoLCC", "", "", true,false,false);
        if (s != "")
        {
            T.FromXML(new StringBuilder(s));
            // Applying also enables the component through EnabledGizmos.
            AplicarTo(T);
        }



    }


}
