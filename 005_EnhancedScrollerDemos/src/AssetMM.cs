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
}
