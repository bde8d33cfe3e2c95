/*
 * Draws a solid cyan sphere of radius 0.25 at this object as an editor gizmo.
 */
using UnityEngine;

public class LookTarget : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(this.transform.position, 0.25f);
    }

}
