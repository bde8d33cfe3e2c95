/*
 * Records editor state so it can be undone. UndoMesh stores a selected object's pivot, its offset
 * transform and its controller state. A full undo also stores a serialized mesh in UndoMeshData,
 * and a deletion stores the list of removed objects. Undo passes the snapshot to the object's
 * MakeUndo or, for deletions, asks CintaMain_MeshEditor to recycle the removed elements. The
 * selection structs pair a face or edge with its owning controller to compute normals and vertex
 * positions.
 */
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using System;
using System.Collections.Generic;
using System.Text;
using UIWidgets;
using UnityEngine;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;

public struct UndoMesh
{
	/// <summary>
	/// The frame number at the time the snapshot was taken.
	/// </summary>
	public int Frame;

	public TipoUndoMesh TipoUndoMesh;

	public DrawPoligonPTW_Controller Objeto;

	public UndoMeshData UndoMeshData;

	public DrawPoligonPTW_ControllerData DrawPoligonPTW_ControllerData;

	public List<DrawPoligonPTW_Controller> Eliminados;

	public CintaMain_MeshEditor CintaMain_MeshEditor;

	internal bool isValid;

	public Vector3 VerticesPivotLocalPosition;

	public TransformPTW OffsetPivot;

	public bool GenerarUVpintarRealTime;

	/// <summary>
	/// Rebuilds the mesh on every read, parsing the XML and creating a new Mesh each time. It needs
	/// UndoMeshData, which the constructors set only for Completo snapshots of an existing object.
	/// </summary>
	public MeshPTW MeshPTW
	{
		get
		{
			return UndoMeshData.FromData();
		}
	}

	/// <summary>
	/// Constructor for edits to an existing object. Completo also stores the full mesh, while other
	/// types keep only the transforms and the controller state. Eliminados stays null, which marks
	/// the snapshot as not a deletion.
	/// </summary>
	public UndoMesh(DrawPoligonPTW_Controller ObjetoSeleccionado, CintaMain_MeshEditor CintaMain_MeshEditor, TipoUndoMesh TipoUndoMesh = TipoUndoMesh.Completo)
	{
		this.TipoUndoMesh = TipoUndoMesh;
		GenerarUVpintarRealTime = ObjetoSeleccionado.GenerarUVpintarRealTime;
		Eliminados = null;
		this.CintaMain_MeshEditor = CintaMain_MeshEditor;
		Objeto = ObjetoSeleccionado;
		VerticesPivotLocalPosition = Objeto.VerticesPivot.transform.localPosition;
		if (ObjetoSeleccionado != null)
		{
			OffsetPivot = new TransformPTW(ObjetoSeleccionado.ObjectOffset.transform);
		}
		else
		{
			OffsetPivot = new TransformPTW(true);
		}
		Frame = Time.frameCount;
		if (TipoUndoMesh == TipoUndoMesh.Completo)
		{
			UndoMeshData = new UndoMeshData(ObjetoSeleccionado);
		}
		else
		{
			UndoMeshData = null;
		}
		DrawPoligonPTW_ControllerData = new DrawPoligonPTW_ControllerData(Objeto);
		isValid = false;
	}

	/// <summary>
	/// Constructor for deletions, where the object is optional. Without an object it stores a
	/// TransformPTW(true) offset and no mesh. In every case it stores no controller state and a
	/// zero pivot position.
	/// </summary>
	public UndoMesh(DrawPoligonPTW_Controller ObjetoSeleccionado, List<DrawPoligonPTW_Controller> Eliminados, CintaMain_MeshEditor CintaMain_MeshEditor,TipoUndoMesh TipoUndoMesh)
	{
		if (ObjetoSeleccionado != null)
		{
			OffsetPivot = new TransformPTW(ObjetoSeleccionado.ObjectOffset.transform);
			GenerarUVpintarRealTime = ObjetoSeleccionado.GenerarUVpintarRealTime;
			Objeto = ObjetoSeleccionado;
			if (TipoUndoMesh == TipoUndoMesh.Completo)
			{

				UndoMeshData = new UndoMeshData(ObjetoSeleccionado);
			}
			else
			{
				UndoMeshData = null;
			}
		}
		else
		{
			Objeto = null;
			UndoMeshData = null;
			OffsetPivot = new TransformPTW(true);
			GenerarUVpintarRealTime = false;
		}
		
		this.TipoUndoMesh = TipoUndoMesh;
		this.Eliminados = Eliminados;
		this.CintaMain_MeshEditor = CintaMain_MeshEditor;
		VerticesPivotLocalPosition = Vector3.zero;
		Frame = Time.frameCount;
		DrawPoligonPTW_ControllerData = null;
		isValid = false;
	}

	internal void Undo()
	{
		// a deletion's snapshot has no object: the deletions' constructor takes it (the other reads the object)
		UndoMesh u = Eliminados != null ? new UndoMesh(Objeto, Eliminados, helperPTW.CintaMain_MeshEditor, TipoUndoMesh) : new UndoMesh(Objeto, helperPTW.CintaMain_MeshEditor, TipoUndoMesh);
		// Stores the current frame in the editor's ultimoUndo.
		CintaMain_MeshEditor.ultimoUndo = Time.frameCount;
		u.isValid = true;
		// Completo and SoloSeleccionVerticesCarasyEdges both go through MakeUndo, which reads this
		// snapshot. Delete recycles the listed elements, and any other type does nothing.
		switch (TipoUndoMesh)
		{
			case TipoUndoMesh.Completo:
				Objeto.MakeUndo(this);
			break;
			case TipoUndoMesh.SoloSeleccionVerticesCarasyEdges:
				Objeto.MakeUndo(this);
			break;
			case TipoUndoMesh.Delete:
				CintaMain_MeshEditor.ReciclarElementos(Eliminados);

			break;
		}
	}
}

/// <summary>
/// Holds the object's transforms, selection lists and path data. Every field is filled by
/// MakeShotState, which the constructor calls.
/// </summary>
public class DrawPoligonPTW_ControllerData
{
	public TransformPTW ObjetoT;
	public TransformPTW NewGameObjectPivotT;
	public TransformPTW VerticesPivotT;
	public TransformPTW ObjectOffsetT;
	public TransformPTW RotacionObjectT;

	/// <summary>
	/// Caras seleccionadas.
	/// </summary>
	[SerializeField]
	public FacePTW[] CarasSeleccionadas;

	/// <summary>
	/// Edges seleccionados.
	/// </summary>
	[SerializeField]
	public List<pb_Edge> EdgesSeleccionados;

	/// <summary>
	/// Vértices seleccionados.
	/// </summary>
	internal List<VerticeGizmoPTW> VerticesSeleccionados;

	/// <summary>
	/// Vertices y Gizmos a dibujar.
	/// </summary>
	internal List<VerticeGizmoPTW> VerticesaDibujar;

	public CPaths Paths;
	internal StringBuilder PathsXML;
	internal StringBuilder PathCero;

	public DrawPoligonPTW_ControllerData(DrawPoligonPTW_Controller Objeto)
	{
		Objeto.MakeShotState(this);
	}
}

public class UndoMeshData
{
	public Vector3[] Vertices;

	public byte[] Caras;

	internal Vector2[] UV;

	internal int UVs;

	internal List<Vector4> UV3 = new List<Vector4> ();
	internal List<Vector4> UV4 = new List<Vector4>();
	internal pb_IntArray[] SharedIndices;

	internal pb_IntArray[] SharedIndicesUV;

	internal Vector3 theCenter;

	public bool esPBObject;

	private string xmlTotal;

	private int sizeinBytes;

	private List<MallaToSave> MS;

	private byte[] BytesFichero;

	public UndoMeshData(DrawPoligonPTW_Controller ObjetoSeleccionado)
	{
		// Only PB objects get vertex, UV, shared-index and face data. Clone gives new arrays, so
		// later edits to the live mesh do not change these vertex and UV values.
		if (ObjetoSeleccionado.esPBObject)
		{
			Vertices = (Vector3[])ObjetoSeleccionado.m_Mesh.vertices.Clone();
			UV = (Vector2[])ObjetoSeleccionado.m_Mesh.uv.Clone();
			int ax;
			string s;
			// uv3 and uv4 are copied element by element into lists created with the fields, so the
			// lists stay empty when the mesh has no such channel.
			if (ObjetoSeleccionado.m_Mesh.uv3!=null)
			{
				ax = ObjetoSeleccionado.m_Mesh.uv3.Count;
				for (int x = 0; x < ax; x++)
				{
					UV3.Add(ObjetoSeleccionado.m_Mesh.uv3[x]);
				}
			}
			if (ObjetoSeleccionado.m_Mesh.uv4 != null)
			{
				ax = ObjetoSeleccionado.m_Mesh.uv4.Count;
				for (int x = 0; x < ax; x++)
				{
					UV4.Add(ObjetoSeleccionado.m_Mesh.uv4[x]);
				}
			}
			SharedIndices = (pb_IntArray[])ObjetoSeleccionado.m_Mesh.sharedIndices.Clone();
			SharedIndicesUV = (pb_IntArray[])ObjetoSeleccionado.m_Mesh.sharedIndicesUV.Clone();
			Caras = ObjetoSeleccionado.m_Mesh.Faces2Bytes(out s);
		}
		theCenter = ObjetoSeleccionado.theCenter;
		esPBObject = ObjetoSeleccionado.esPBObject;
		MS = new List<MallaToSave>();
		// Every object, PB or not, is also serialized in full into BytesFichero and xmlTotal, and
		// FromData reads only these two.
		BytesFichero = ObjetoSeleccionado.ToBytes(out xmlTotal, out sizeinBytes, helperPTW.CintaMain_MeshEditor.GuardarCarasParaCargardeNuevoenSixMeshMaker, ref MS);
	}

	public MeshPTW FromData()
	{
		PTW_XML Xml = new PTW_XML(xmlTotal);
		UnityEngine.Mesh mesh = new UnityEngine.Mesh();
		MeshPTW uu = new MeshPTW();
		// The name read from node n is replaced by the mesh's name after FromBytes.
		uu.Nombre = Xml.Nodo("n");
		TipodeMayaMeshMaker t;

		ArrayBytesStreamPTW a = new ArrayBytesStreamPTW(BytesFichero);
		mesh.FromBytes(xmlTotal, ref a, out t, out uu._MaterialsName, out uu.FacesBytes, out uu.SharedIndices, out uu.GenerarUVpintarRealTime);
		// Bounds and normals are recalculated before tangents, because Unity computes tangents
		// from the normals and UVs.
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
		mesh.RecalculateTangents();
		uu.TipodeMayaMeshMaker = t;
		uu.Mesh = mesh;
		uu.Nombre = mesh.name;
		uu.VerticesSoldados = Xml.Tobool(Xml.Nodo("VS"));
		uu.FromShape = Xml.Tobool(Xml.Nodo("FS"));
		return uu;
	}
}

/// <summary>
/// Pairs a selected face with its owning controller. The constructor sets FaceIndex to -1.
/// </summary>
public struct FaceSeleccionada
{
    public pb_Face Face;
    public int FaceIndex;
    public DrawPoligonPTW_Controller Padre;

    private bool _isnull;
    public bool Isnull { get=>_isnull; set=>_isnull=value; }
    public FaceSeleccionada(pb_Face face, DrawPoligonPTW_Controller padre)
    {
        this._isnull = false;
        this.Face = face;
        FaceIndex = -1;
        this.Padre = padre;
        _normal = Vector3.zero;
        _normalAsignada = false;
    }

    private Vector3 _normal;
    private bool _normalAsignada;
    public Vector3 Normal
    {
        // If computing the normal from the face throws, the getter returns a zero vector.
        get
        {
            // A normal set by the editor (CintaMain_MeshEditor.SelectFacesFromVertex) is kept;
            // otherwise it is computed from the face.
            if (_normalAsignada) return _normal;
            try
            {
                return pb_Math.Normal(Padre.m_Mesh, Face);
            }
            catch (Exception)
            {
                return new Vector3();
            }
        }
        set
        {
            _normal = value;
            _normalAsignada = true;
        }
    }
}

public struct EdgeSeleccionado
{
    public pb_Edge Edge;
    public DrawPoligonPTW_Controller Padre;

    internal bool Isnull;
    public EdgeSeleccionado(pb_Edge edge, DrawPoligonPTW_Controller padre)
    {
        this.Isnull = false;
        this.Edge = edge;
        this.Padre = padre;
    }
    /// <summary>
    /// Passes the request to the owning controller. The out values report whether VerticeNumero
    /// went past the last vertex and which vertex was chosen.
    /// </summary>
    public Vector3 VerticeEdge (int VerticeNumero, out bool SuperadoVerticeFinal, out int VerticeNumeroSeleccionado)
    {
        return Padre.PosicionVertice(Edge, VerticeNumero, out SuperadoVerticeFinal,out VerticeNumeroSeleccionado);
    }

    /// <summary>
    /// CaraNumero picks one of the faces that contain the edge. When no face is found, the normal,
    /// tangent and bitangent are all zero and Correcto is false.
    /// </summary>
    public Vector3 NormalDelEdge(int CaraNumero, out bool SuperadaUltimaCara, out int CaraNumeroSeleccionada, out Vector3 Tangente, out Vector3 Bitangente, out bool Correcto)
    {

        pb_Face c = Padre.DamaFacequeContengaEdge(Edge,CaraNumero , out SuperadaUltimaCara, out CaraNumeroSeleccionada);
        if (c != null)
        {
            Correcto = true;
            Vector3 normals;
            float dots;
            c.NormalTangenteBitangenteCara(Padre.m_Mesh, out normals, out Tangente, out Bitangente, out dots);
            return normals;
        }
        else
        {
            Tangente = Vector3.zero;
            Bitangente = Vector3.zero;
            Correcto = false;
            return Vector3.zero;
        }
    }
}
/// <summary>
/// Pairs a child controller with its local position, Euler angles and scale, stored together as a
/// Transformada.
/// </summary>
public struct HijosDesatadoConPadreDistinto
{
    public DrawPoligonPTW_Controller Hijo;
    public Transformada Transformada;

    public HijosDesatadoConPadreDistinto(DrawPoligonPTW_Controller hijo, Vector3 LocalPosition, Vector3 LocalEulerAngle, Vector3 LocalScale)
    {
        this.Hijo = hijo;
        this.Transformada = new Transformada(LocalPosition, LocalEulerAngle, LocalScale);
    }
}
