/*
 * Holds helpers around ProBuilder objects, lights and linked controller records. UVS_PTW captures
 * a pb_Object's UV channels 0, 2 and 3 and its mesh tangents, then writes them onto another
 * pb_Object, clipped to the target's lengths. LucesPTW keeps a light's original shadow mode,
 * starts it with shadows off and switches shadows by squared camera distance. MeshDesatado,
 * DrawPoligonPTW_ControllerDesatado and DesatadosPTW nest inside one another and round-trip
 * through PTW_XML as "Ms", "AD" and "ADs" nodes. When read back from XML they hold only stored
 * IDs, because their controller references stay null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using ProBuilder2.Common;

public class UVS_PTW
{
    /// <summary>
    /// Filled once by the constructor; uv3 and uv4 stay null when the source channel is missing or
    /// empty, and toPbObject then leaves those channels alone.
    /// </summary>
    Vector2[] uv;
    Vector4[] uv3;
    Vector4[] uv4;
    Vector4[] Tan;
    public UVS_PTW(pb_Object m_mesh)
    {
        uv = m_mesh.uv;
        // An empty channel is stored as null rather than an empty array, so the later checks need
        // only test for null and length.
        uv3 = m_mesh.uv3 == null || m_mesh.uv3.Count() == 0 ? null : m_mesh.uv3.ToArray();
        uv4 = m_mesh.uv4 == null || m_mesh.uv4.Count() == 0 ? null : m_mesh.uv4.ToArray();
        Tan = m_mesh.msh.tangents;
    }
    /// <summary>
    /// Copies the saved data into the target's own arrays index by index, only up to the shorter
    /// length. With 10 saved UVs and 8 in the target, indices 0 to 7 are overwritten and 8 and 9
    /// are dropped; extra target entries keep their values.
    /// </summary>
    public void toPbObject(ref pb_Object target)
    {
        int Size0;
        int Size1;
        Vector2[] uvnelo = target.uv;
        List<Vector4> uv3Nelo = new List<Vector4>();

        if (uv3 != null && uv3.Length > 0)
        {
            target.GetUVs(2, uv3Nelo);
            // Trims the channel-2 list from index target.uv.Length, removing as many items as it
            // holds beyond target.uv3.Count. For example, 12 fetched items with uv.Length 8 and
            // uv3.Count 8 lose 4 items from index 8, leaving 8.
            uv3Nelo.RemoveRange(target.uv.Length, uv3Nelo.Count - target.uv3.Count);
        }
        List<Vector4> uv4nelo = new List<Vector4>();
        if (uv4 != null && uv4.Length > 0)
        {
            target.GetUVs(3, uv4nelo);
            uv4nelo.RemoveRange(target.uv.Length, uv4nelo.Count - target.uv4.Count);
        }
        Vector4[] tangens = target.msh.tangents;
        if (uv != null)
        {
            Size0 = uv.Length; Size1 = uvnelo.Length;
            for (int r = 0; r < Size0; r++)
            {
                if (r < Size1) uvnelo[r] = uv[r];
            }
        }
        if (uv3 != null && uv3.Length > 0)
        {
            Size0 = uv3.Length; Size1 = uv3Nelo.Count;
            for (int r = 0; r < Size0; r++)
            {
                if (r < Size1) uv3Nelo[r] = uv3[r];
            }
        }
        if (uv4 != null && uv4.Length > 0)
        {
            Size0 = uv4.Length; Size1 = uv4nelo.Count;
            for (int r = 0; r < Size0; r++)
            {
                if (r < Size1) uv4nelo[r] = uv4[r];
            }
        }

        // Tangents use the same clipping as the UVs: only the overlapping indices are replaced.
        Size0 = Tan.Length; Size1 = tangens.Length;
        for (int r = 0; r < Size0; r++)
        {
            if (r < Size1) tangens[r] = Tan[r];
        }
        // With no UV array on the target, only Refresh runs and none of the copied channels are
        // written back. For a channel skipped above, the list passed to SetUVs is empty.
        if (uvnelo == null)
        {
            target.Refresh();
        }
        else
        {
            target.SetUV(uvnelo);
            target.SetUVs(2, uv3Nelo);
            target.SetUVs(3, uv4nelo);
            target.SetTangents(tangens);
        }
    }
}

public class LucesPTW : IComparable<LucesPTW>
{
    public Light Light;
    /// <summary>
    /// The shadow mode the light had when wrapped; it is what Sombras and UpdateShadow restore.
    /// </summary>
    public LightShadows  LightShadows;
    public Transform transform;
    public DrawPoligonPTW_Controller Controller;
    /// <summary>
    /// The getter reports whether shadows are currently on. The setter restores the original mode
    /// when given true or when SombrasSiempreVisibles is set, and otherwise sets None.
    /// </summary>
    public bool Sombras
    {
        get { return Light.shadows!=0; }
        set
        {
            if (value || SombrasSiempreVisibles) Light.shadows = LightShadows;
            else Light.shadows = LightShadows.None;
        }
    }
    public bool SombrasSiempreVisibles = false;
    internal bool Seleccionada=false;
  
    /// <summary>
    /// Starts at MaxValue, so before ProcesarDistanciaSQR runs the light counts as out of range and
    /// sorts last.
    /// </summary>
    public float sqrLen = float.MaxValue;


    public LucesPTW(Light Light, DrawPoligonPTW_Controller Controller)
    {
        this.Light = Light;
        this.LightShadows = Light.shadows;
        transform = this.Light.transform;
        this.Controller = Controller;
        // Shadows start off, and only UpdateShadow or Sombras turn them back on.
        Light.shadows = LightShadows.None;
    }

    /// <summary>
    /// Returns true only when it changed the shadow state because of distance; selected or
    /// always-visible lights are forced on and return false. With a threshold of 100 and sqrLen 64,
    /// a light originally Soft and now None gets Soft and true when EncenderLuces is set. With
    /// sqrLen 144 and shadows on, it gets None and true.
    /// </summary>
    public bool UpdateShadow(float DistanciaVisibilidadSQR, bool EncenderLuces,out bool ApagarLuzPorAtras)
    {
        ApagarLuzPorAtras = false;
        if (Seleccionada||SombrasSiempreVisibles)
        {
            Sombras = true;
            return false;
        }
        if (sqrLen < DistanciaVisibilidadSQR)
        {
            if (LightShadows != LightShadows.None)
                if (Light.shadows == LightShadows.None)
                {
                    if (EncenderLuces)
                    {
                        Light.shadows = LightShadows;
                        return true;
                    }

                    Light.shadows = LightShadows.None;
                    // The light is in range but may not be switched on now, so the caller is told
                    // through the out flag.
                    ApagarLuzPorAtras = true;
                    return false;
                }
            return false;
        }
        // Out of range: shadows are switched off, and only a light that has a shadow mode and
        // currently shows shadows reports a change.
        if (LightShadows != LightShadows.None)
            if (Light.shadows != LightShadows.None)
            {
                Light.shadows = LightShadows.None;
                return true;
            }
        return false;
    }
    public void ProcesarDistanciaSQR(Vector3 PosicionCamara)
    {
        Vector3 AntesCalcularLaestabaLlamaadndo = PosicionCamara - this.transform.position;
        // The squared length avoids a square root and matches the squared threshold that
        // UpdateShadow compares against.
        this.sqrLen = AntesCalcularLaestabaLlamaadndo.sqrMagnitude;
    }

    /// <summary>
    /// Orders by ascending sqrLen, so List.Sort puts the nearest lights first.
    /// </summary>
    public int CompareTo(LucesPTW obj)
    {
        // compare the values and return appropriately
        if (obj.sqrLen < sqrLen) return 1;
        if (obj.sqrLen > sqrLen) return -1;
        else return 0;
    }

}
public struct MeshDesatado
{
    public int vertexcount;
    public string meshname;
    public string MeshOriginalName;
    public DrawPoligonPTW_Controller PadreOriginal;
    /// <summary>
    /// Set to -1 by the constructor; the getter falls back to it only when no live parent is
    /// attached, as after FromXML.
    /// </summary>
    public long _IDAssetPadreOriginal;

    public long IDAssetPadreOriginal
    {
        get
        {
            if (PadreOriginal != null) return PadreOriginal.Asset.IDAsset;
            return _IDAssetPadreOriginal;
        }
        // The setter writes only the backing field; while a parent is attached, the getter still
        // returns the parent's ID.
        set { _IDAssetPadreOriginal = value; }
    }
    public AssetMMLoad.TipoGameObjectSeparable TipoGOSeparable;
    public TransformPTW TransformadaOriginal;
    public MeshDesatado(int VertexCount, string MeshName, string MeshOriginalName, DrawPoligonPTW_Controller PadreOriginal, AssetMMLoad.TipoGameObjectSeparable TipoGOSeparable,TransformPTW TransformadaOriginal)
    {
        vertexcount = VertexCount;
        meshname = MeshName;
        this.MeshOriginalName = MeshOriginalName;
        this.PadreOriginal = PadreOriginal;
        _IDAssetPadreOriginal = -1;
        this.TipoGOSeparable = TipoGOSeparable;
        this.TransformadaOriginal = TransformadaOriginal;
    }
    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("VC", vertexcount, true);
        XML.CrearNodo("N--T", meshname, true);
        // Uses the live parent's ID when one is attached, otherwise the stored ID.
        XML.CrearNodo("IDA_O", IDAssetPadreOriginal, true);
        XML.CrearNodo("TGD", (int)TipoGOSeparable,true);
        // The transform's XML is appended raw, and FromXML reads it back from a node named "Tr".
        XML.XML.Append(TransformadaOriginal.ToXML());
        XML.CrearNodo("MON--T", MeshOriginalName, true);
        return XML.CrearNodoFinal("Ms", XML.XML);
    }
    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        vertexcount = XML.Nodo("VC", "", "0", true, false, false).ToINT();
        meshname = XML.Nodo("N--T", "", "0", true, false, false);
        IDAssetPadreOriginal = XML.Nodo("IDA_O", "", "0", true, false, false).ToLong();
        TipoGOSeparable =(AssetMMLoad.TipoGameObjectSeparable) XML.Nodo("TGD", "", "0", true, false, false).ToINT();
        TransformadaOriginal = new TransformPTW();
        TransformadaOriginal.FromXML(XML.Nodo("Tr", "", "0", true, false, false));
        MeshOriginalName = XML.Nodo("MON--T", "", "",true, false, false);
        // The "MON--T" node defaults to empty. When it is empty, the original name falls back to
        // meshname; otherwise meshname takes the original name. Either way, both end up equal.
        if (MeshOriginalName == "")
        {
            MeshOriginalName = meshname;
        }
        else
        {
            meshname = MeshOriginalName;
        }
    }
}
public class DrawPoligonPTW_ControllerDesatado
{
    public DrawPoligonPTW_Controller Desatado;
    public MeshDesatado MeshDesatado;
    public DrawPoligonPTW_Controller PadreOriginal;
    public long _IDAsset=-1;
    public long IDAsset
    {
        get
        {

            // Each read copies the live controller's ID into the backing field; with no
            // controller, the stored or deserialized value is returned.
            if (Desatado != null) _IDAsset = Desatado.Asset.IDAsset;
            return _IDAsset;//si he vuelto a meter en XML solo tengo el ID
        }
        set{ _IDAsset = value; }
    }
    public Asset Asset
    {
        get {

            // Without a controller, the error is logged and null is returned, so callers must
            // handle null.
            if (Desatado != null) return Desatado.Asset;
            DebugPTW.LogError("Desatado nulo!!! en DrawPoligonPTW_ControllerDesatado"); 
         return null; }
    }

    public DrawPoligonPTW_ControllerDesatado(DrawPoligonPTW_Controller Desatado, 
        DrawPoligonPTW_Controller PadreOriginal, string NameOriginalName,
        AssetMMLoad.TipoGameObjectSeparable TipoGODesatable,
        TransformPTW TransformadaOriginal)
    {
        this.Desatado = Desatado;
        // When either controller is null, as in DesatadosPTW.FromXML, nothing is filled:
        // MeshDesatado keeps its default, PadreOriginal stays null and IDAsset stays -1.
        if (Desatado != null && PadreOriginal != null)
        {
            switch (TipoGODesatable)
            {
                case  AssetMMLoad.TipoGameObjectSeparable.Nulo:
                // The error case logs, records 0 vertices and replaces the given transform with a
                // new one.
                TransformadaOriginal = new TransformPTW();
                this.MeshDesatado = new MeshDesatado(0, Desatado.name, NameOriginalName, PadreOriginal,TipoGODesatable,TransformadaOriginal);                    
                     DebugPTW.LogError("Error en DrawPoligonPTW_ControllerDesatado TipoGameObjectSeparable es nulo");
                    break;
                case AssetMMLoad.TipoGameObjectSeparable.MeshFiler:
                    
                       // The mesh filter is initialised on demand before its shared mesh is read
                       // for the vertex count and name.
                       if (Desatado.meshFilter == null) Desatado.InitMeshFilters(true);
                this.MeshDesatado = new MeshDesatado(Desatado.meshFilter.sharedMesh.vertexCount, Desatado.meshFilter.sharedMesh.name, NameOriginalName, PadreOriginal, TipoGODesatable, TransformadaOriginal);
                break;
                case AssetMMLoad.TipoGameObjectSeparable.Luz:
                case AssetMMLoad.TipoGameObjectSeparable.Sonido:
                case AssetMMLoad.TipoGameObjectSeparable.SistemaParticulas:
                    // Non-mesh kinds record 0 vertices and the controller's name instead of a mesh
                    // name.
                    this.MeshDesatado = new MeshDesatado(0, Desatado.name, NameOriginalName, PadreOriginal, TipoGODesatable, TransformadaOriginal);
                    break;
                default:
                    this.MeshDesatado = new MeshDesatado(0, Desatado.name, NameOriginalName, PadreOriginal, TipoGODesatable, TransformadaOriginal);
                    break;
            }
            IDAsset = Desatado.Asset.IDAsset;
            this.PadreOriginal = PadreOriginal;
        }
    }

    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.XML.Append(MeshDesatado.ToXML().ToString());
        // Written after the mesh record inside the same "AD" node; FromXML defaults it to -1 when
        // absent.
        XML.CrearNodo("IDA", IDAsset,true);
        return XML.CrearNodoFinal("AD", XML.XML);
    }
    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        MeshDesatado.FromXML(XML.Nodo("Ms","", "0", true, false, false));
        IDAsset = XML.Nodo("IDA", "", "-1", true, false, false).ToLong();
    }
}
public class DesatadosPTW
{
    public DrawPoligonPTW_Controller _PadreOriginal;
    public List<DrawPoligonPTW_ControllerDesatado> Desatados = new List<DrawPoligonPTW_ControllerDesatado>();

    public DrawPoligonPTW_Controller PadreOriginal
    {
        get { return _PadreOriginal; }
        // Assigning a parent also reassigns it on every record already in the list.
        set {
            int Cuantos = Desatados.Count;
            _PadreOriginal = value;
            for(int r=0;r<Cuantos;r++) Desatados[r].PadreOriginal = value;
        }
    }

    /// <summary>
    /// Needs non-null Desatado and PadreOriginal, since both are dereferenced. The new record is
    /// registered in the parent's list through AddToPadreOriginal and in the linked controller's
    /// own list, so the same instance is held in both.
    /// </summary>
    public DrawPoligonPTW_ControllerDesatado Add(DrawPoligonPTW_Controller Desatado, DrawPoligonPTW_Controller PadreOriginal, string MeshOriginalName,
        AssetMMLoad.TipoGameObjectSeparable TipoGameObjectSeparable,TransformPTW TransformadaOriginal)
    {
        DrawPoligonPTW_ControllerDesatado TMP = new DrawPoligonPTW_ControllerDesatado(Desatado, PadreOriginal, MeshOriginalName, TipoGameObjectSeparable, TransformadaOriginal);
        this.PadreOriginal = PadreOriginal;
        PadreOriginal.Desatados.AddToPadreOriginal(TMP);
        Desatado.Desatados.Desatados.Add(TMP);
        return TMP;
    }

    public void AddToPadreOriginal(DrawPoligonPTW_ControllerDesatado TMP)
    {
        // Goes through the property setter, so every record already in this list is repointed to
        // this parent before the new one is added.
        PadreOriginal = TMP.PadreOriginal;
        PadreOriginal.Desatados.Desatados.Add(TMP);

    }
    /// <summary>
    /// Wraps each record's "AD" node in one "ADs" node; an empty list gives an empty "ADs" node.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        int Cuantos = Desatados.Count;
        for (int r=0; r < Cuantos; r++)
            XML.XML.Append(Desatados[r].ToXML());
        return XML.CrearNodoFinal("ADs",XML.XML);
    }
    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        string TMP = XML.Nodo("AD", "", "0", true, false, false);
        // Reads "AD" nodes in sequence until the reader reports EOF. Each record is built with
        // null controllers, so only the mesh data and stored IDs come back, and PadreOriginal
        // stays unset.
        while( !XML.EOF)
        {
            DrawPoligonPTW_ControllerDesatado TMP2 = new DrawPoligonPTW_ControllerDesatado(null, null, "",AssetMMLoad.TipoGameObjectSeparable.Nulo,new TransformPTW());
            TMP2.FromXML(TMP);
            Desatados.Add(TMP2);
            TMP = XML.Nodo("AD", "", "0", true, false, false);
        }
    }
}
