/*
 * Lets the user drag Bezier point handles or whole curves with the left mouse button. On press, a
 * raycast finds a BezierCurveDrag (whole curve) or BezierPointDrag (single point), stores the
 * offset between the object and the cursor, and raises GizmoSeleccionadoEvent. Each later frame
 * with the button held, the object follows the cursor, optionally locked to a plane, and
 * GizmoArrastradoEvent fires when it moves. Releasing the button ends the drag, and for a selected
 * curve it calls SetParentPuntos with the curve's transform.
 */
using UnityEngine;

public class GameObjectDragAndDrop : MonoBehaviour
{

    public Camera Camera;

    private bool isMouseDrag;
    public int BezierLayerMask = 25;
    public bool Solo2D = true;
    bool ManejadorCurvaEntera = false;
    GameObject target;
    /// <summary>
    /// screenPosition holds the depth used to unproject the cursor, and offset keeps the grab point
    /// fixed so the pivot does not jump to the cursor.
    /// </summary>
    public Vector3 screenPosition;
    public Vector3 offset;
    BezierCurveController CurvaSeleccionada;
    MonoBehaviour targetMono;
    /// <summary>
    /// When Solo2D is set, true locks movement to the XY plane with z fixed, and false locks it to
    /// the XZ plane with y fixed.
    /// </summary>
    bool PlanoXY = false;
    bool ModificandoTamañoRotacion;
    float targetZ = 0;
    float targetY = 0;

    public delegate void GizmoArrastrado(MonoBehaviour Gizmo);
    public event GizmoArrastrado GizmoArrastradoEvent;
    
    public delegate void GizmoSeleccionado(MonoBehaviour Gizmo);
    public event GizmoSeleccionado GizmoSeleccionadoEvent;
	void Awake ()
	{
    }
	
	void Update ()
	{
       

        // This runs before the press check, so a release is handled before any new selection in
        // the same frame. It pairs with the SetParentPuntos(null) done when a Shift-drag starts.
        if (Input.GetMouseButtonUp(0) && CurvaSeleccionada!=null)
        {
            CurvaSeleccionada.SetParentPuntos(CurvaSeleccionada.transform);
            CurvaSeleccionada = null;
        }
		if (Input.GetMouseButtonDown(0)) // Left mouse button
		{
            ManejadorCurvaEntera = false;
            RaycastHit MIraja;
			target = ReturnClickedObject(out MIraja, out ManejadorCurvaEntera);

			if (target) //if something was clicked
			{
                ModificandoTamañoRotacion = false;
                if (ManejadorCurvaEntera == false)
                {
                    // A point handle reports its owner through Padre, and DameCurva resolves the
                    // curve, whose SoloXY and PlanoXY set the plane lock.
                    targetMono = target.GetComponent<BezierPointDrag>().Padre;
                    CurvaSeleccionada = DameCurva(targetMono);
                    Solo2D = CurvaSeleccionada.SoloXY;
                   PlanoXY=CurvaSeleccionada.PlanoXY;
                }
                else
                {
                    CurvaSeleccionada = target.GetComponent<BezierCurveDrag>().Curva;
                    targetMono = CurvaSeleccionada;
                    target = targetMono.gameObject;
                    // Shift on a whole curve sets the size/rotation flag, forces plane-locked
                    // movement and detaches the curve's points via SetParentPuntos(null).
                    if (Input.GetKey(KeyCode.LeftShift))
                    {
                        ModificandoTamañoRotacion = true;
                        Solo2D = true;
                        CurvaSeleccionada.SetParentPuntos(null);
                    }
                    else
                    {
                        Solo2D = false;
                    }
                    PlanoXY = CurvaSeleccionada.PlanoXY;
                }
                isMouseDrag = true;

                var Padre = target.transform.parent;
                // Detaching while keeping the world position makes localPosition equal the world
                // position, so it matches ScreenToWorldPoint results; the parent is restored right
                // after.
                target.transform.SetParent(null);
				screenPosition = Camera.WorldToScreenPoint(target.transform.localPosition);
				offset = target.transform.localPosition -
					Camera.ScreenToWorldPoint(
					new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPosition.z)
				);
                targetZ = target.transform.localPosition.z;
                targetY = target.transform.localPosition.y;

                target.transform.SetParent(Padre);
                if (GizmoSeleccionadoEvent != null)
                {
                    GizmoSeleccionadoEvent(targetMono);
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            isMouseDrag = false;
        }


        // Point handles and whole curves are both moved here. For a whole-curve click the target
        // is the curve itself.
        if (isMouseDrag && target) // draging the gameobject
        {
            //track mouse position.
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPosition.z);

            //convert screen position to world point and adjust with offset.
            Vector3 currentPosition = Camera.ScreenToWorldPoint(curScreenPoint) + offset;

            // For example, with PlanoXY and targetZ 2 a cursor point (1, 3, 5) becomes (1, 3, 2);
            // with PlanoXY false and targetY 0 it becomes (1, 0, 5).
            currentPosition = (Solo2D) ? ((PlanoXY)? new Vector3(currentPosition.x, currentPosition.y, targetZ) : new Vector3(currentPosition.x, targetY, currentPosition.z)) : currentPosition;
            // The object only moves and GizmoArrastradoEvent only fires when some coordinate
            // changed, so a still mouse raises no events.
            if (target.transform.localPosition.x != currentPosition.x||
                target.transform.localPosition.y != currentPosition.y||
                target.transform.localPosition.z != currentPosition.z)
            {
                var Padre = target.transform.parent;
                target.transform.SetParent(null);
                target.transform.localPosition = currentPosition;
                target.transform.SetParent(Padre);
                if (GizmoArrastradoEvent != null)
                {
                    GizmoArrastradoEvent(targetMono);
                }
            }
        }
	}
		

	GameObject ReturnClickedObject(out RaycastHit hit, out bool ManejadorCurvaEntera )
	{
        // Every click resets Solo2D to true here, before the caller sets it from the hit.
        Solo2D = true;
        ManejadorCurvaEntera = false;
        GameObject target = null;
		Ray ray = Camera.ScreenPointToRay(Input.mousePosition);
        
        if (Physics.Raycast(ray.origin, ray.direction * 10, out hit))
        {
            // A whole-curve handle takes priority when a collider has both components; any other
            // hit returns null.
            if (hit.collider.gameObject.GetComponent<BezierCurveDrag>())
            {
                target = hit.collider.gameObject;
                ManejadorCurvaEntera = true;
            }
            else if (hit.collider.gameObject.GetComponent<BezierPointDrag>())
            {
                target = hit.collider.gameObject;
                ManejadorCurvaEntera = false;
            }
        
        }
        else
        {
            ManejadorCurvaEntera = false;
        }
        return target;
    }

    /// <summary>
    /// Returns the gizmo itself when its exact type is BezierCurveController; any other gizmo is
    /// cast to SplinePointPTWController and its Curva is returned.
    /// </summary>
    public BezierCurveController DameCurva(MonoBehaviour Gizmo)
    {
         
        if ((Gizmo).GetType() == typeof(BezierCurveController))
        {
            return (BezierCurveController)Gizmo;
        }
        else
        {
            return ((SplinePointPTWController)Gizmo).Curva;
        }
    }
}
