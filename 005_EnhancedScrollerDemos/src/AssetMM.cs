using UnityEngine.EventSystems;
using UnityEngine;
using PorralCore;
using SpatialTracking;
using ManadaGames.ManadaPatrol;

/// <summary>
/// This class assigns none of these internal references itself.
/// </summary>
public class AssetMM : MonoBehaviour
{
    internal GameObject ObjectOffset;
    internal GameObject RotacionObject;
    internal GameObject VerticesPivot;
}
