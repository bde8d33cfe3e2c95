/*
 * Draws a magenta wire sphere of radius 0.25 at this object as an editor gizmo.
 */
using UnityEngine;

public class MovePoint : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(this.transform.position, 0.25f);
    }

}
