using UnityEngine;

public class LookAtTargetController : MonoBehaviour
{
    public Transform Target;
    public bool smooth = true;
    public float damping = 6f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the target's position for this frame is already
    /// final.
    /// </summary>
    private void LateUpdate()
    {
        if (Target != null)
        {
            if (smooth)
            {
                // Look at and dampen the rotation
                var rotation = Quaternion.LookRotation(Target.position - transform.position);
                // The blend is damping * deltaTime of the remaining angle. For example, 6 * 0.016
                // is about 0.1 per frame.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
            }
            else
            {
                // Just lookat
                transform.LookAt(Target);
            }
        }
    }
}
