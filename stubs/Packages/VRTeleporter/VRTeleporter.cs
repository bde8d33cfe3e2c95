// Stand-in for the VRTeleporter script (IJEMIN), with the author's additions: the body it moves and
// the objects the pointer is over (excluded ones are remembered). Plain: no pointer is drawn.
// Written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;

public class VRTeleporter : MonoBehaviour
{
    public Transform bodyTransforn;
    private readonly Dictionary<GameObject, bool> over = new Dictionary<GameObject, bool>();

    /// <summary>The pointer entered the object; exclude: it cannot be teleported onto.</summary>
    public void OnEntertoObject(GameObject target, bool exclude)
    {
        if (target != null) over[target] = exclude;
    }

    public void OnExitToObject(GameObject target)
    {
        if (target != null) over.Remove(target);
    }
}
