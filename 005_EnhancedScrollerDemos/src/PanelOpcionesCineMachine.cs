/*
 * Copies slider values into the debug controller. Two groups of three sliders form the
 * tracked-object offset and the follow offset, and Zoom sets FieldofView. The controller pushes
 * both offsets into the camera on its next FromCinemaVirtualCamera call.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelOpcionesCineMachine : MonoBehaviour
{
    public PanelCineMachineDebug_Controller PanelCineMachineDebug_Controller;
    public Slider X_Tracking, Y_Tracking,Z_Tracking;
    public Slider X_Follow,Y_Follow, Z_Follow;
    public Slider Zoom;


    public void ToPanelCineMachineDebug()
    {
        PanelCineMachineDebug_Controller.TrackerOffset = new Vector3(X_Tracking.value, Y_Tracking.value, Z_Tracking.value);
        PanelCineMachineDebug_Controller.FollowOffset = new Vector3(X_Follow.value, Y_Follow.value, Z_Follow.value);
        PanelCineMachineDebug_Controller.FieldofView = Zoom.value;
    }

    void Start()
    {

    }


    void Update()
    {

    }
}
