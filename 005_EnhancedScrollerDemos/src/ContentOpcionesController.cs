/*
 * Holds references to the options content and its primitives, object, materials and asset-property
 * panels. Hide and Show switch the whole GameObject on or off, and UpdatePanelMaterialesSize
 * contains no code.
 */
using MovementEffects;
using ProBuilder2.Common;
using System;
using System.IO.Ports;
using System.Security.AccessControl;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Networking;
using Debug = UnityEngine.Debug;
using Color = UnityEngine.Color;
using Random = UnityEngine.Random;
using UnityEngine.EventSystems;

public class ContentOpcionesController:MonoBehaviour
{
    public RectTransform ContentOpciones;
    public RectTransform PanelPrimitivas;
    public RectTransform PanelObjeto;
    public RectTransform PanelMateriales;
    public RectTransform PanelPropiedadesAsset;
    public UnityEngine.UI.VerticalLayoutGroup VerticalLayout;

    public void UpdatePanelMaterialesSize()
    {

    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }
}
