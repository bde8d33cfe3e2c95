/*
 * Moves the Cinta transform with pointer drags. OnTouchDown, OnTouchStay and OnTouchUp messages
 * carry world hit points, and the change in a hit point's x (and, optionally, y) moves targetPos;
 * LateUpdate then eases Cinta toward targetPos. Once a touch has begun, drag stays true, so the
 * easing continues after release.
 */
using UnityEngine;

public class GizmosController : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;
    [SerializeField]
    float OffSetX =.25f;
    [SerializeField]
    float Momentum = 3.5f;
    private float Aceleracion = 50;

    Vector3 targetPos = Vector3.zero;
    [SerializeField]
    public Camera Camara;
    [SerializeField]
    public Transform Cinta;
    float x1;
    // Use this for initialization
    void Start()
    {
        if (Cinta != null)
        {
            targetPos = Cinta.position;
        }
    }
    float x;
    [SerializeField]
    private float Rozamiento =1f;
    private float  Xinicial;
    private bool mPressed = false;
    // Update is called once per frame
    void LateUpdate()
    {
        if (Cinta != null)
        {
            if (drag)
            {
                // Each frame closes deltaTime × Momentum of the remaining gap; for example, 0.02 ×
                // 3.5 closes 7% per frame.
                Cinta.position = Vector3.Lerp(Cinta.position, targetPos, Time.deltaTime * Momentum);
                Posicion1 = Cinta.position;
            }
            else
            {
                if (!dragging)
                {
                    targetPos = Cinta.position;
                }
            }
        }
    }

    void OnDragEnd()
    {
    }

    void OnDragStart()
    {
       
    }
    void OnDrag()
    {
        
    }
    Vector3 InicioDrag;
    Vector3 Point1;
    bool drag;
    void OnTouchDown(Vector3 point)
    {
        Debug.Log("PresS Gizmo:" + point.ToString());
        InicioDrag = point;
        Point1 = point;
        drag = true;
        targetPos = Cinta.position;
    }
    bool dragging;
    Vector3 Posicion1;

     [SerializeField]
     bool  EjeYActivo =false;

    void OnTouchUp(Vector3 point)
    {
      
        dragging = false;
    }
    void OnTouchStay(Vector3 point)
    {

        dragging = true;
        drag = true;
        // Only a change in x moves anything; a purely vertical move with the same x leaves
        // targetPos and Point1 as they are.
        if (Point1.x != point.x)
        {
            if (!EjeYActivo)
            {
                // Adds the x delta divided by Rozamiento and keeps y and z. For example, a hit x
                // going from 1.0 to 1.2 moves the target 0.2 with Rozamiento 1, or 0.1 with
                // Rozamiento 2; Rozamiento must not be zero.
                targetPos = ((new Vector3(targetPos.x, 0, 0)) + (new Vector3((point.x - Point1.x) * (1 / Rozamiento), targetPos.y, targetPos.z)));
            }
            else
            {
                float Yup=0;
                // Vertical movement applies only when the target's x is more than 0.8 from the
                // previous hit x, and y is then clamped to [-1.5, 1].
                if(Mathf.Abs(targetPos.x-Point1.x) >.8)
                {
                    Yup = ((point.y - Point1.y) * (1 / Rozamiento));
                }
                else
                {
                    Yup = 0;
                }
                            
                targetPos = ((new Vector3(targetPos.x, targetPos.y, 0)) + (new Vector3((point.x - Point1.x) * (1 / Rozamiento), Yup, targetPos.z)));
                if (targetPos.y < -1.5)
                {
                    targetPos.y = -1.5f;
                }
                if (targetPos.y > 1)
                {
                    targetPos.y =1;
                }

            }

            Point1 = point;
        }
    }
}
