using CapnProto.Framework.Codecs;
using CapnProto.Framework.Rpc;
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
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using TriLibCore.Utils;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SpatialTracking;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Color = UnityEngine.Color;
using Random = UnityEngine.Random;
using Steamworks;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.HighDefinition;
using UnityEngine.Rendering.Universal;
using TMPro;

/// <summary>
/// Has no members of its own beyond the empty constructor.
/// </summary>
public class DrawBasePTW_Controller : MonoBehaviour
{
    /// <summary>
    /// Unity creates components itself, sometimes during deserialization and more than once, so
    /// setup belongs in Awake or Start, not here.
    /// </summary>
    public DrawBasePTW_Controller()
    {
        
    }




}
