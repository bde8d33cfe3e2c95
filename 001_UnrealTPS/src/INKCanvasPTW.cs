// The author's own code, missing from the tree, written from its callers (AvatarBaseController,
// GameAssembly, MetaversoController, HelperCache): INKCanvasPTW, the paint (paintball ink) on one
// avatar. AwakeINT fits a BoxCollider to the avatar's renderers and gives each renderer an InkCanvas
// (its surfaces, numbered in order: DamePaintObject). PaintFromVectors paints one hit with a brush;
// every hit in a colour that is counted (the team colours, AddColorAContar) adds to that colour's
// count, which is how much of the avatars each team has painted. Reset cleans this avatar.
// The brushes are shared: brushItem (the local weapon) and brushItemParaMensajes (hits from the net).
using System.Collections.Generic;
using Es.InkPainter;
using UnityEngine;

public class INKCanvasPTW : MonoBehaviour
{
	/// <summary>Un pincel: color, borrar o pintar, e intensidad HDR.</summary>
	public class BrushItemPTW
	{
		public Color Color = Color.white;
		public bool erase;
		public float HDR = 1f;
	}

	/// <summary>Un disparo pintado.</summary>
	public struct ManchaPTW
	{
		public int Superficie;
		public Vector3 Posicion;
		public Vector2 UV;
		public Color Color;
		public bool Borrar;
	}

	public static BrushItemPTW brushItem = new BrushItemPTW();
	public static BrushItemPTW brushItemParaMensajes = new BrushItemPTW();
	/// <summary>Los colores que se cuentan y cuántos impactos lleva cada uno.</summary>
	public static Dictionary<Color, int> ColoresAContar = new Dictionary<Color, int>();
	/// <summary>Donde y de qué color fueron las últimas partículas de pintura.</summary>
	public static Vector3 PosicionUltimasParticulas;
	public static Color ColorUltimasParticulas;

	public List<InkCanvas> PaintObjects = new List<InkCanvas>();
	public List<ManchaPTW> Manchas = new List<ManchaPTW>();
	private BoxCollider _BoxCollider;

	public BoxCollider BoxCollider
	{
		get
		{
			if (_BoxCollider == null)
				AwakeINT();
			return _BoxCollider;
		}
	}

	public static void AddColorAContar(Color Color)
	{
		if (!ColoresAContar.ContainsKey(Color))
			ColoresAContar.Add(Color, 0);
	}

	public static void RemoveColorContar(Color Color)
	{
		ColoresAContar.Remove(Color);
	}

	/// <summary>Impactos contados de ese color (0 si no se cuenta).</summary>
	public static int DameCuentaColor(Color Color)
	{
		int n;
		return ColoresAContar.TryGetValue(Color, out n) ? n : 0;
	}

	/// <summary>Las partículas del impacto (la pintura salpicando), del color del disparo.</summary>
	public static void PaintParticlesColorconHDR(Color Color, Vector3 Posicion)
	{
		PosicionUltimasParticulas = Posicion;
		ColorUltimasParticulas = Color;
	}

	/// <summary>Prepara el avatar: su BoxCollider ajustado a sus renderers y una InkCanvas en cada renderer.</summary>
	public void AwakeINT()
	{
		Renderer[] Renderers = GetComponentsInChildren<Renderer>(true);
		PaintObjects.Clear();
		for (int i = 0; i < Renderers.Length; i++)
		{
			InkCanvas Canvas = Renderers[i].GetComponent<InkCanvas>();
			if (Canvas == null)
				Canvas = Renderers[i].gameObject.AddComponent<InkCanvas>();
			PaintObjects.Add(Canvas);
		}

		_BoxCollider = GetComponent<BoxCollider>();
		if (_BoxCollider == null)
			_BoxCollider = gameObject.AddComponent<BoxCollider>();
		if (Renderers.Length > 0)
		{
			Bounds b = Renderers[0].bounds;
			for (int i = 1; i < Renderers.Length; i++)
				b.Encapsulate(Renderers[i].bounds);
			Vector3 escala = transform.lossyScale;
			_BoxCollider.center = transform.InverseTransformPoint(b.center);
			_BoxCollider.size = new Vector3(
				escala.x != 0 ? b.size.x / Mathf.Abs(escala.x) : b.size.x,
				escala.y != 0 ? b.size.y / Mathf.Abs(escala.y) : b.size.y,
				escala.z != 0 ? b.size.z / Mathf.Abs(escala.z) : b.size.z);
		}
	}

	/// <summary>La superficie de pintura número Id (null si no existe).</summary>
	public InkCanvas DamePaintObject(long Id)
	{
		if (Id < 0 || Id >= PaintObjects.Count)
			return null;
		return PaintObjects[(int)Id];
	}

	/// <summary>Pinta (o borra) un impacto en esa superficie, y lo cuenta si su color se cuenta.</summary>
	public void PaintFromVectors(InkCanvas Canvas, Vector3 Posicion, Vector2 UV, BrushItemPTW Brush, UseMethodType Metodo)
	{
		if (Canvas == null || Brush == null)
			return;
		ManchaPTW Mancha = new ManchaPTW();
		Mancha.Superficie = PaintObjects.IndexOf(Canvas);
		Mancha.Posicion = Posicion;
		Mancha.UV = UV;
		Mancha.Color = Brush.Color;
		Mancha.Borrar = Brush.erase;
		Manchas.Add(Mancha);
		if (!Brush.erase && ColoresAContar.ContainsKey(Brush.Color))
			ColoresAContar[Brush.Color]++;
	}

	/// <summary>Limpia la pintura del avatar.</summary>
	public void Reset()
	{
		Manchas.Clear();
	}
}
