// The author's own code, missing from the tree, written from its callers (RoadSplinePTW,
// PathObjectController, AssetsSplineController, PanelOpcionesRoadController, DrawPoligonPTW_Controller):
// SplineStudio, the road (or path stripe) built along a curve through its ControlPoints. Refresh
// samples a Catmull-Rom curve every InterpolationWorldStep metres into FinalPoints (position,
// distance from the start, direction) and builds a ribbon Width wide, with sides and bottom
// Thickness deep when GenerateSidesGeometry is set, in its MeshFilter (or in its LineRenderer in
// LineRenderer mode). Refresh(tramo) builds only the stretch between control points tramo-1 and tramo.
using System.Collections.Generic;
using UnityEngine;

public class SplineStudio : MonoBehaviour
{
	public enum eRenderType
	{
		CustomMesh,
		LineRenderer
	}

	/// <summary>Un punto de la curva ya muestreada.</summary>
	public class FinalPoint
	{
		public Vector3 Position;
		public float DistanceFromOrigin;
		/// <summary>La dirección de la curva en el punto (normalizada).</summary>
		public Vector3 Tangent = Vector3.forward;

		/// <summary>
		/// El punto desplazado Offset en los ejes del punto (x a la derecha, y arriba, z adelante). Con
		/// Horizontal, los ejes no se inclinan con la pendiente.
		/// </summary>
		public Vector3 GetOffsetPointLand(Vector3 Offset, bool Horizontal, bool ConPendiente, bool Invertir)
		{
			Vector3 adelante = Tangent;
			if (Horizontal || !ConPendiente)
				adelante.y = 0f;
			if (adelante.sqrMagnitude < 1e-8f)
				adelante = Vector3.forward;
			adelante.Normalize();
			if (Invertir)
				adelante = -adelante;
			Vector3 derecha = Vector3.Cross(Vector3.up, adelante).normalized;
			Vector3 arriba = Vector3.Cross(adelante, derecha);
			return Position + derecha * Offset.x + arriba * Offset.y + adelante * Offset.z;
		}
	}

	public eRenderType RenderMode = eRenderType.CustomMesh;
	public List<ControlPoint> ControlPoints = new List<ControlPoint>();
	public List<FinalPoint> FinalPoints = new List<FinalPoint>();
	public float Width = 1f;
	public float Thickness;
	/// <summary>Cada cuántos metros se muestrea la curva.</summary>
	public float InterpolationWorldStep = 0.5f;
	public bool GenerateSidesGeometry = true;
	/// <summary>Desplazamiento de toda la malla.</summary>
	public Vector3 CustomMeshOffset = Vector3.zero;
	/// <summary>Si se ve la carretera (false: la malla se hace, pero no se pinta).</summary>
	public bool DibujarCarretera = true;
	public Matrix4x4 MatrizlocalToWorld = Matrix4x4.identity;
	public Matrix4x4 MatrizWorldToLocal = Matrix4x4.identity;
	public float TotalLength;

	[SerializeField]
	private Material _Material;
	private MeshFilter _mMeshFilter;

	public MeshFilter mMeshFilter
	{
		get
		{
			if (_mMeshFilter == null)
			{
				_mMeshFilter = GetComponent<MeshFilter>();
				if (_mMeshFilter == null)
					_mMeshFilter = gameObject.AddComponent<MeshFilter>();
			}
			return _mMeshFilter;
		}
	}

	/// <summary>El material de la carretera (el del MeshRenderer o el del LineRenderer).</summary>
	public Material Material
	{
		get { return _Material; }
		set
		{
			_Material = value;
			RefreshRenderObjs();
		}
	}

	public void AddPoint(ControlPoint Punto)
	{
		ControlPoints.Add(Punto);
	}

	public void Clear()
	{
		ControlPoints.Clear();
		FinalPoints.Clear();
		TotalLength = 0f;
	}

	/// <summary>Suelta la malla hecha.</summary>
	public void Release()
	{
		if (_mMeshFilter != null && _mMeshFilter.sharedMesh != null)
		{
			Destroy(_mMeshFilter.sharedMesh);
			_mMeshFilter.sharedMesh = null;
		}
		FinalPoints.Clear();
		TotalLength = 0f;
	}

	public void Refresh()
	{
		Refresh(-1);
	}

	/// <summary>Rehace la curva y su malla; con Tramo mayor que 0, solo el tramo entre los puntos Tramo-1 y Tramo.</summary>
	public void Refresh(int Tramo)
	{
		Muestrear(Tramo);
		if (RenderMode == eRenderType.LineRenderer)
		{
			LineRenderer Linea = GetComponent<LineRenderer>();
			if (Linea == null)
				Linea = gameObject.AddComponent<LineRenderer>();
			Linea.positionCount = FinalPoints.Count;
			for (int i = 0; i < FinalPoints.Count; i++)
				Linea.SetPosition(i, FinalPoints[i].Position + CustomMeshOffset);
			Linea.startWidth = Width;
			Linea.endWidth = Width;
		}
		else
		{
			Mesh Malla = mMeshFilter.sharedMesh;
			if (Malla == null)
			{
				Malla = new Mesh();
				Malla.name = gameObject.name + "_Road";
				mMeshFilter.sharedMesh = Malla;
			}
			ConstruirMalla(Malla);
		}
		RefreshRenderObjs();
	}

	/// <summary>Aplica el material y la visibilidad al renderer.</summary>
	public void RefreshRenderObjs()
	{
		if (RenderMode == eRenderType.LineRenderer)
		{
			LineRenderer Linea = GetComponent<LineRenderer>();
			if (Linea != null)
			{
				if (_Material != null) Linea.sharedMaterial = _Material;
				Linea.enabled = DibujarCarretera;
			}
			return;
		}
		MeshRenderer Render = GetComponent<MeshRenderer>();
		if (Render == null)
			Render = gameObject.AddComponent<MeshRenderer>();
		if (_Material != null)
			Render.sharedMaterial = _Material;
		Render.enabled = DibujarCarretera;
	}

	private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * ((2f * p1) + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (-p0 + 3f * p1 - 3f * p2 + p3) * t3);
	}

	/// <summary>FinalPoints: la curva por los puntos de control, un punto cada InterpolationWorldStep metros (más o menos).</summary>
	private void Muestrear(int Tramo)
	{
		FinalPoints.Clear();
		TotalLength = 0f;
		int n = ControlPoints.Count;
		if (n == 0)
			return;
		float paso = InterpolationWorldStep > 0.01f ? InterpolationWorldStep : 0.01f;
		int desde = 0, hasta = n - 1;
		if (Tramo > 0 && Tramo < n)
		{
			desde = Tramo - 1;
			hasta = Tramo;
		}
		List<Vector3> puntos = new List<Vector3>();
		if (n == 1)
		{
			puntos.Add(ControlPoints[0].Position);
		}
		for (int s = desde; s < hasta; s++)
		{
			Vector3 p0 = ControlPoints[Mathf.Max(s - 1, 0)].Position;
			Vector3 p1 = ControlPoints[s].Position;
			Vector3 p2 = ControlPoints[s + 1].Position;
			Vector3 p3 = ControlPoints[Mathf.Min(s + 2, n - 1)].Position;
			int pasos = Mathf.Max(1, Mathf.CeilToInt(Vector3.Distance(p1, p2) / paso));
			for (int k = 0; k < pasos; k++)
			{
				if (s > desde && k == 0) continue;
				puntos.Add(CatmullRom(p0, p1, p2, p3, (float)k / pasos));
			}
			if (s == hasta - 1)
				puntos.Add(p2);
			else
				puntos.Add(CatmullRom(p0, p1, p2, p3, 1f));
		}
		float distancia = 0f;
		for (int i = 0; i < puntos.Count; i++)
		{
			if (i > 0)
				distancia += Vector3.Distance(puntos[i - 1], puntos[i]);
			FinalPoint fp = new FinalPoint();
			fp.Position = puntos[i];
			fp.DistanceFromOrigin = distancia;
			Vector3 dir = i < puntos.Count - 1 ? puntos[i + 1] - puntos[i] : (i > 0 ? puntos[i] - puntos[i - 1] : Vector3.forward);
			fp.Tangent = dir.sqrMagnitude > 1e-10f ? dir.normalized : Vector3.forward;
			FinalPoints.Add(fp);
		}
		TotalLength = distancia;
	}

	/// <summary>La cinta de la carretera (arriba), y con grueso, sus lados y su fondo.</summary>
	private void ConstruirMalla(Mesh Malla)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangulos = new List<int>();
		int n = FinalPoints.Count;
		float medio = Width * 0.5f;
		if (n >= 2)
		{
			bool conGrueso = GenerateSidesGeometry && Thickness > 0f;
			int capas = conGrueso ? 2 : 1;
			for (int capa = 0; capa < capas; capa++)
			{
				float y = capa == 0 ? 0f : -Thickness;
				for (int i = 0; i < n; i++)
				{
					FinalPoint fp = FinalPoints[i];
					vertices.Add(fp.GetOffsetPointLand(new Vector3(-medio, y, 0f), true, false, false) + CustomMeshOffset);
					vertices.Add(fp.GetOffsetPointLand(new Vector3(medio, y, 0f), true, false, false) + CustomMeshOffset);
					float v = Width > 0f ? fp.DistanceFromOrigin / Width : fp.DistanceFromOrigin;
					uv.Add(new Vector2(0f, v));
					uv.Add(new Vector2(1f, v));
				}
			}
			for (int i = 0; i < n - 1; i++)
			{
				int a = i * 2, b = a + 1, c = a + 2, d = a + 3;
				// Arriba (mirando hacia +Y).
				triangulos.Add(a); triangulos.Add(c); triangulos.Add(b);
				triangulos.Add(b); triangulos.Add(c); triangulos.Add(d);
				if (capas == 2)
				{
					int o = n * 2;
					// Fondo (hacia -Y).
					triangulos.Add(o + a); triangulos.Add(o + b); triangulos.Add(o + c);
					triangulos.Add(o + b); triangulos.Add(o + d); triangulos.Add(o + c);
					// Lado izquierdo y lado derecho.
					triangulos.Add(a); triangulos.Add(o + a); triangulos.Add(c);
					triangulos.Add(c); triangulos.Add(o + a); triangulos.Add(o + c);
					triangulos.Add(b); triangulos.Add(d); triangulos.Add(o + b);
					triangulos.Add(d); triangulos.Add(o + d); triangulos.Add(o + b);
				}
			}
		}
		Malla.Clear();
		Malla.vertices = vertices.ToArray();
		Malla.uv = uv.ToArray();
		Malla.triangles = triangulos.ToArray();
		Malla.RecalculateNormals();
		Malla.RecalculateBounds();
	}
}
