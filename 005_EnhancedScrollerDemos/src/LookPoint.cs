/*
 * Draws a cyan wire sphere of radius 0.25 at this object as an editor gizmo.
 */
using UnityEngine;

public class LookPoint : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(this.transform.position, 0.25f);
    }

}
