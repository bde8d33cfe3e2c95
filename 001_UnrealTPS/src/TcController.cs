/*
 * Passes yaw to the turn-coordinator ball and roll to its bank mark, both found among the children
 * in Awake, then has each one redraw itself.
 */
using UnityEngine;

public class TcController : MonoBehaviour
{
    private tcBall_script tcBall;
    private tcMark_script tcMark;


    public float AngleYaw, AngleRoll;

    private void Awake()
    {
        tcBall = GetComponentInChildren<tcBall_script>(true);
        tcMark = GetComponentInChildren<tcMark_script>(true);
    }

    public void UpdatePTW(float AngleYaw, float AngleRoll)
    {
        this.AngleYaw = AngleYaw;
        this.AngleRoll = AngleRoll;

        tcBall.angleYaw = AngleYaw;
        tcMark.angleRoll = AngleRoll;
        tcBall.UpdatePTW();
        tcMark.UpdatePTW();
    }
}
