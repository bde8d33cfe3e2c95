/*
 * Hands out label controllers per gizmo type and asset. A lookup reuses a live
 * CanvasGizmos2DController whose type and asset ID both match; otherwise it clones the prefab
 * registered for that type in TipoGizmos and keeps the clone in the live list. UpdatePos advances
 * every live label, and RemoveGizmos2dController drops one from that list.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TMPro;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class Gizmos2d
{
    public Gizmos2DType Tipo;
    public CanvasGizmos2DController Controller;
}


public class Gizmos2DController : MonoBehaviour
{

    /// <summary>
    /// One prefab per type; when several entries share a type, the first match wins.
    /// </summary>
    public List<Gizmos2d> TipoGizmos = new List<Gizmos2d>();


    List<CanvasGizmos2DController> canvasGizmos2DController = new List<CanvasGizmos2DController>();


    internal CanvasGizmos2DController DameGizmo(Gizmos2DType tipo, Asset Asset)
    {
        var indice = canvasGizmos2DController.FindIndex(e =>
        {
            return e.Tipo == tipo && e.Asset.IDAsset == Asset.IDAsset;
        });
        if (indice != -1)
        {
            return canvasGizmos2DController[indice];
        }
        else
        {
            var indiceTipo = TipoGizmos.FindIndex(e =>
            {
                return e.Tipo == tipo;
            });
            if (indiceTipo != -1)
            {
                // Clones the prefab's whole GameObject, then takes the controller from its
                // children, inactive ones included.
                var Object = ObjectPTW.Instantiate(TipoGizmos[indiceTipo].Controller.gameObject);
                var C2DC = Object.GetComponentInChildren<CanvasGizmos2DController>(true);
                canvasGizmos2DController.Add(C2DC);
                return C2DC;
            }
            else
            {
                // Returns null when no prefab is registered for the type, so callers must check
                // the result.
                DebugPTW.LogError("GizmoType no encontrado!!!");
                return null;
            }
        }
    }

    internal void UpdatePos()
    {
        var t = canvasGizmos2DController.Count;
        for (int i = 0; i < t; i++)
        {
            canvasGizmos2DController[i].UpdatePTW();
        }
    }

    internal void RemoveGizmos2dController(CanvasGizmos2DController gizmo)
    {
        canvasGizmos2DController.Remove(gizmo);
    }
}
