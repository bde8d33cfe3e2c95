/*
 * Replaces the object's MeshCollider with a new one on each mouse drag frame.
 */
using UnityEngine;

public class PolybrushEditingObjetController : MonoBehaviour
{
    public bool Awaking;
    public void Awake()
    {
        Awaking = true;
    }

    private void OnMouseDrag()
    {
        DestroyImmediate(gameObject.GetComponent<MeshCollider>());
        gameObject.AddComponent<MeshCollider>();
    }

    private void OnDisable()
    {
    }
}
