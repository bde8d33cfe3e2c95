// The author's own code, missing from the tree, written from its callers (Ground_PatrollingBase):
// CanvasSpacePTW, the pool of the world-space UI of the enemies: their bars
// (FilledHealthBarPTWController) and their labels (WorldSpaceLabelPTWController), hung from one
// world-space canvas. Release hides an element and keeps it for the next request. Labels are
// limited to MaximoLabels at once: DameLabelSiPuedes gives null past it unless told to force one.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class CanvasSpacePTW
{
	public static int MaximoLabels = 20;

	private static Canvas _Canvas;
	private static readonly List<FilledHealthBarPTWController> BarrasLibres = new List<FilledHealthBarPTWController>();
	private static readonly List<WorldSpaceLabelPTWController> LabelsLibres = new List<WorldSpaceLabelPTWController>();
	private static readonly List<WorldSpaceLabelPTWController> LabelsEnUso = new List<WorldSpaceLabelPTWController>();

	public static Canvas Canvas
	{
		get
		{
			if (_Canvas == null)
			{
				GameObject go = new GameObject("CanvasSpacePTW");
				_Canvas = go.AddComponent<Canvas>();
				_Canvas.renderMode = RenderMode.WorldSpace;
				BarrasLibres.Clear();
				LabelsLibres.Clear();
				LabelsEnUso.Clear();
			}
			return _Canvas;
		}
	}

	public static FilledHealthBarPTWController DameFilledHealthBar()
	{
		FilledHealthBarPTWController Barra = Sacar(BarrasLibres);
		if (Barra == null)
		{
			GameObject go = new GameObject("FilledHealthBarPTW");
			go.transform.SetParent(Canvas.transform, false);
			Image Imagen = go.AddComponent<Image>();
			Imagen.type = Image.Type.Filled;
			Barra = go.AddComponent<FilledHealthBarPTWController>();
			Barra.Barra = Imagen;
		}
		Barra.gameObject.SetActive(true);
		return Barra;
	}

	/// <summary>Un label libre; null si ya hay MaximoLabels en uso, salvo con Obligar.</summary>
	public static WorldSpaceLabelPTWController DameLabelSiPuedes(bool Obligar)
	{
		LabelsEnUso.RemoveAll(e => e == null);
		if (!Obligar && LabelsEnUso.Count >= MaximoLabels)
			return null;
		WorldSpaceLabelPTWController Label = Sacar(LabelsLibres);
		if (Label == null)
		{
			GameObject go = new GameObject("WorldSpaceLabelPTW");
			go.transform.SetParent(Canvas.transform, false);
			Label = go.AddComponent<WorldSpaceLabelPTWController>();
			Label.Texto = go.AddComponent<Text>();
		}
		Label.gameObject.SetActive(true);
		LabelsEnUso.Add(Label);
		return Label;
	}

	public static void Release(FilledHealthBarPTWController Barra)
	{
		if (Barra == null)
			return;
		Barra.gameObject.SetActive(false);
		if (!BarrasLibres.Contains(Barra))
			BarrasLibres.Add(Barra);
	}

	public static void Release(WorldSpaceLabelPTWController Label)
	{
		if (Label == null)
			return;
		Label.gameObject.SetActive(false);
		LabelsEnUso.Remove(Label);
		if (!LabelsLibres.Contains(Label))
			LabelsLibres.Add(Label);
	}

	private static T Sacar<T>(List<T> Libres) where T : Component
	{
		Libres.RemoveAll(e => e == null);
		if (Libres.Count == 0)
			return null;
		T t = Libres[Libres.Count - 1];
		Libres.RemoveAt(Libres.Count - 1);
		return t;
	}
}
