/*
 * Each physics step, eases this object's position toward Target and turns it to face Target's
 * forward direction flattened onto the horizontal plane, falling back to world forward when Target
 * faces straight up or down.
 */
using UnityEngine;

public class FollowTargetCamera : MonoBehaviour
{
    public Transform Target;
    public float PositionFolowForce = 5;
    public float RotationFolowForce = 5;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        Vector3 nextFoward = Vector3.forward;
        Vector3 lastForward = Target.rotation * Vector3.forward;
        lastForward.y = 0;
        if (lastForward.magnitude > 0)
        {
            nextFoward = lastForward / lastForward.magnitude;
        }

        transform.position = Vector3.Lerp(transform.position,Target.position,PositionFolowForce * Time.deltaTime);
        transform.rotation = Quaternion.Slerp(transform.rotation , Quaternion.LookRotation(nextFoward),RotationFolowForce * Time.deltaTime);
    }
}
