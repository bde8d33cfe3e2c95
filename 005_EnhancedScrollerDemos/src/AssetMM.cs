using UnityEngine.EventSystems;
using UnityEngine;
using PorralCore;

/// <summary>
/// This class assigns none of these internal references itself.
/// </summary>
public class AssetMM : MonoBehaviour
{
    internal GameObject ObjectOffset;
    internal GameObject RotacionObject;
    internal GameObject VerticesPivot;
    /// <summary>The UV-paint meshes (MeshMakerPropUV) that the loaded file gives this object.</summary>
    internal System.Collections.Generic.List<MeshPTW> MeshesPaint = new System.Collections.Generic.List<MeshPTW>();

    /// <summary>Keeps a UV-paint mesh of this object (once).</summary>
    internal void AddMeshPaint(MeshPTW meshPTW)
    {
        if (meshPTW != null && !MeshesPaint.Contains(meshPTW))
        {
            MeshesPaint.Add(meshPTW);
        }
    }
}
