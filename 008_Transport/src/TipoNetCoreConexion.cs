using com.csutil;
using com.csutil.http;
using com.csutil.http.rest;
using com.csutil.model.immutable;
using MapboxesPT;
using Mapbox.Unity.Utilities;
using Mapbox.Unity.Map;
using Mapbox.Unity.MeshGeneration.Data;
using Mapbox.Unity.MeshGeneration.Modifiers;
using Mapbox.Unity.Map.TileProviders;
using Mapbox.Utils;
using Mapbox.Map;
using System.IO.Compression;
using System.Threading.Channels;
using Belreren;
using Belreren.P2;
using Belreren.P2.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Messaging;
using PortalACore.Infrastructure.ApiV3.Ecommerce;

/// <summary>
/// Connection role of this process.
/// </summary>
public enum TipoNetCoreConexion
{
    /// <summary>
    /// Cliente is 0, so an uninitialized field or default value reads as Cliente, not as
    /// Nodefinido.
    /// </summary>
    Nodefinido = -1,
    Cliente,
    Servidor,
    Host,
    ClienteHost,
    /// <summary>
    /// Values after Nodefinido are implicit (0 to 4), so reordering changes the stored numbers.
    /// </summary>
    ServidorAlone
}
