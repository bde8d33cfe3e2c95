using Cysharp.Threading.Tasks;
using HighlightingSystem;
using MovementEffects;
using PolyCollider2DToMesh;
using ProBuilder2.Common;
using PTW.UDP;
using PTW.Voice;
using SFB;
using SingleProjectionPlane;
using System;
using System.IO.Ports;
using System.Security.AccessControl;
using TriLibCore.Utils;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Networking;
using Debug = UnityEngine.Debug;
using Color = UnityEngine.Color;
using Random = UnityEngine.Random;
using Steamworks;
using UnityEngine.EventSystems;

public class ContentOpcionesController:MonoBehaviour
{
    public RectTransform ContentOpciones;
    public RectTransform PanelPrimitivas;
    public RectTransform PanelObjeto;
    public RectTransform PanelMateriales;
    public RectTransform PanelPropiedadesAsset;
    public UnityEngine.UI.VerticalLayoutGroup VerticalLayout;

    /// <summary>
    /// Empty, so calling it does not change the panel size.
    /// </summary>
    public void UpdatePanelMaterialesSize()
    {

    }

    /// <summary>
    /// Toggles only this GameObject; the panel references are left untouched.
    /// </summary>
    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }
}
