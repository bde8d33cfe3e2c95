/*
 * Turns pointer input into SendMessage calls on whatever the pointer hits. Each frame it casts a
 * ray from Camera through the mouse (while the left button is pressed, down or up) or through a
 * single touch, against the Default layers. touchList holds the objects hit in the latest pass.
 * Each pass copies that list to touchesOld, rebuilds it, and sends OnTouchExit to objects that
 * were in the old set but not the new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Unity;
using Unity.Collections;
using Unity.Jobs;

//https://answers.unity.com/questions/810022/detect-touches-on-gameobjects.html
public class Grafico2DControler : MonoBehaviour
{

    public LayerMask Default;
    List<GameObject> touchList = new List<GameObject>();
    GameObject[] touchesOld;
    RaycastHit hit;
    public Camera Camera;
	// Use this for initialization
	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
        {
            // The snapshot is taken before clearing because the exit loop below compares against
            // the previous pass's targets.
            touchesOld = new GameObject[touchList.Count];
            touchList.CopyTo(touchesOld);
            touchList.Clear();
            // The ray has no distance limit and tests only the layers in Default.
            if(Physics.Raycast(Camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, (int)Default))
            {
                GameObject recipient = hit.transform.gameObject;
                touchList.Add(recipient);

                // On the press frame both GetMouseButtonDown and GetMouseButton are true, so
                // OnTouchDown and then OnTouchStay arrive in the same frame. On the release frame
                // only OnTouchUp is sent.
                if (Input.GetMouseButtonDown(0))
                {
                    // Receivers get a Vector3 hit point, as the drag handlers in GizmosController
                    // take it.
                    recipient.SendMessage("OnTouchDown", hit.point, SendMessageOptions.DontRequireReceiver);
                }
                if (Input.GetMouseButtonUp(0))
                {
                    recipient.SendMessage("OnTouchUp", hit.point, SendMessageOptions.DontRequireReceiver);
                }
                if (Input.GetMouseButton(0))
                {
                    recipient.SendMessage("OnTouchStay", hit.point, SendMessageOptions.DontRequireReceiver);
                }
            }
                       

            // When the ray misses, touchList stays empty, so every previous target receives
            // OnTouchExit.
            foreach (GameObject g in touchesOld)
            {
                if(!touchList.Contains(g))
                {
                    g.SendMessage("OnTouchExit", hit.point, SendMessageOptions.DontRequireReceiver);
                }
            }

        }


        //Touch
        if (Input.touchCount > 0 && Input.touchCount < 2)
        {
            // Runs only for exactly one touch; with two or more, no messages are sent. If the
            // mouse block also ran this frame, this snapshot is the list that block just built.
            touchesOld = new GameObject[touchList.Count];
            touchList.CopyTo(touchesOld);
            touchList.Clear();
            foreach (Touch touch in Input.touches)
            {
                if (Physics.Raycast(Camera.ScreenPointToRay(touch.position), out hit, Mathf.Infinity, (int)Default))
                {
                    GameObject recipient = hit.transform.gameObject;
                    touchList.Add(recipient);
                    if (touch.phase == TouchPhase.Began)
                    {
                        recipient.SendMessage("OnTouchDown", hit.point, SendMessageOptions.DontRequireReceiver);
                    }
                    if (touch.phase == TouchPhase.Ended)
                    {
                        recipient.SendMessage("OnTouchUp", hit.point, SendMessageOptions.DontRequireReceiver);
                    }
                    if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
                    {
                        recipient.SendMessage("OnTouchStay", hit.point, SendMessageOptions.DontRequireReceiver);
                    }
                    // A cancelled touch exits directly, without an OnTouchUp.
                    if (touch.phase == TouchPhase.Canceled)
                    {
                        recipient.SendMessage("OnTouchExit", hit.point, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            foreach (GameObject g in touchesOld)
            {
                if (!touchList.Contains(g))
                {
                    g.SendMessage("OnTouchExit", hit.point, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
    void OnPress()
    {
        Debug.Log("PresS:");
    }
    /// <summary>
    /// These handlers run only when this component's own object is hit, and they only log the
    /// point.
    /// </summary>
    void OnTouchUp(Vector3 point)
    {
        Debug.Log("UP:" + point.ToString());
    }
    void OnTouchStay(Vector3 point)
    {
        Debug.Log("Drag:" + point.ToString());
    }


}
