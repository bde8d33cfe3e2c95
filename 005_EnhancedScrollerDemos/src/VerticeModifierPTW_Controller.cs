/*
 * Component that holds an index and a stored local position, with no behaviour of its own.
 */
using PorralCore;
using static AssetMesh;
using UnityEngine;

public class VerticeModifierPTW_Controller : MonoBehaviour
{
    public int index;

    Vector3 LocalPosition0;
}
