/*
 * A MonoBehaviour base class that declares only an empty public constructor, with no fields or
 * methods of its own.
 */
using MovementEffects;
using ProBuilder2.Common;
using System;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SpatialTracking;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Color = UnityEngine.Color;
using Random = UnityEngine.Random;
using UnityEngine.EventSystems;
using TMPro;

public class DrawBasePTW_Controller : MonoBehaviour
{
    /// <summary>
    /// Unity creates MonoBehaviour instances itself, so per-object setup is normally done in Awake
    /// or Start.
    /// </summary>
    public DrawBasePTW_Controller()
    {
        
    }




}
