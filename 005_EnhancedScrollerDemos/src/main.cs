/*
 * Selects objects with the mouse and sets the follow camera's distance. On a left click, unless
 * the legend is showing, Update raycasts from the main camera and stores the hit. UpdateTween
 * scales its input by 20 into the SmoothFollowC distance and starts following that stored hit near
 * the top of the range.
 */
using UnityEngine;
using PorralCore;
using TMPro;

public class main : MonoBehaviour {

    static bool RatonOrbitando=false;
    public static bool MostrandoLeyenda = false;
    public static float ScrollVertical = 0.5f;
    public static float ScrollHorizontal = 0.5f;
    bool OcultarLeyendaINT;
    RaycastHit HitSeleccionado;
    // Use this for initialization
    void Start () {

    }
    void ActivarSmoothCamera(RaycastHit hit)
    {
        SmoothFollowC c = Camera.main.GetComponent<SmoothFollowC>();
        c.target = hit.transform;
        
        c.enabled = true;
    }
    void ActivarSmoothCamera()
    {
        SmoothFollowC c = Camera.main.GetComponent<SmoothFollowC>();
        c.enabled = true;
    }

    public void UpdateTween(float value)
    {
        float Factor = 20;
        SmoothFollowC c = Camera.main.GetComponent<SmoothFollowC>();
        // Value 0.95 gives 19, above 18, so following starts on the last hit; value 0.3 gives 6,
        // which is raised to the floor of 10.
        c.distance =  value * Factor; 
        if (c.distance > (Factor-2))
        {
            ActivarSmoothCamera(HitSeleccionado);            
        }
        if (c.distance < 10)
        {
            c.distance = 10;
        }
    }

    void Update()
    {
        // Reset every frame before any other use this frame.
        variables.DistanciaMinimaQuesito = 100000000;
        if (Input.GetMouseButtonDown(0) && (MostrandoLeyenda==false))
        {
            RaycastHit hit;
            
            Vector3 p = Input.mousePosition;

            Ray rayo = Camera.main.ScreenPointToRay(p);
            // The ray is rebuilt from the same mouse position; rayo only feeds the log line.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                Debug.Log(hit.transform.name  + " Rayo: "  + rayo.ToString());
                // A click that hits nothing leaves the previous selection in place.
                HitSeleccionado = hit;
            }
        }
    }

    public void OcultarLeyenda()
    {
        OcultarLeyendaINT = !OcultarLeyendaINT;
    }
}

static class variables{
    public static float DistanciaMinimaQuesito = 100000000;
}
