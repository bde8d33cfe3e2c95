/*
 * Keeps the attached camera's opaque and transparency sort modes matched to the inspector values,
 * checking each frame so that changes take effect while running.
 */
using UnityEngine;

public class SetSortMode : MonoBehaviour
{
    Camera cam;
    public UnityEngine.Rendering.OpaqueSortMode opaueSortMode;
    public TransparencySortMode transparencySortMode;
    void Start()
    {
        cam = GetComponent<Camera>();
    }

    void Update()
    {
        if (cam == null) { return; }
        if (cam.opaqueSortMode != opaueSortMode)
        {
            cam.opaqueSortMode = opaueSortMode;
        }
        if (cam.transparencySortMode != transparencySortMode)
        {
            cam.transparencySortMode = transparencySortMode;
        }
    }
}
