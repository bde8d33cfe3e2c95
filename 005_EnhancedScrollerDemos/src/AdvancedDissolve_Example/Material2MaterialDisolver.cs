// The author's own code, missing from the tree, written from its callers (ControllerDisolversPTW,
// ControllerDisolversPTWOLD, MaterialesyShadersController): Material2MaterialDisolver, one material
// of a dissolving object paired with its dissolve copy. The controller pushes the edge settings to
// every pair (intensity, edge colour, edge width, invert) and disposes the copies when the scene
// closes. The values go to the copy's shader properties (plain here: shaders do not run).
using System;
using UnityEngine;

[Serializable]
public class Material2MaterialDisolver
{
	/// <summary>El material del objeto.</summary>
	public Material MaterialOriginal;
	/// <summary>Su copia con el shader de disolver (la que se pone en el objeto mientras se disuelve).</summary>
	public Material MaterialDisolver;
	/// <summary>Disolver al revés (aparecer en vez de desaparecer).</summary>
	public bool Invert;

	private Color _ColorEdge = Color.white;
	private float _DissolveEdgeWidth = .25f;

	/// <summary>El color del borde de la disolución.</summary>
	public Color ColorEdge
	{
		get { return _ColorEdge; }
		set
		{
			_ColorEdge = value;
			if (MaterialDisolver != null) MaterialDisolver.SetColor("_DissolveEdgeColor", value);
		}
	}

	/// <summary>El ancho del borde de la disolución.</summary>
	public float DissolveEdgeWidth
	{
		get { return _DissolveEdgeWidth; }
		set
		{
			_DissolveEdgeWidth = value;
			if (MaterialDisolver != null) MaterialDisolver.SetFloat("_DissolveEdgeWidth", value);
		}
	}

	/// <summary>La intensidad (HDR) del color del borde.</summary>
	public void UpdateIntensity(float intensity)
	{
		if (MaterialDisolver != null) MaterialDisolver.SetFloat("_DissolveEdgeColorIntensity", intensity);
	}

	/// <summary>Pasa Invert a la copia (el controlador lo hace cada frame).</summary>
	public void UpadteInvert()
	{
		if (MaterialDisolver != null) MaterialDisolver.SetFloat("_DissolveInvert", Invert ? 1f : 0f);
	}

	/// <summary>Es el mismo par: el mismo material original con la misma copia.</summary>
	public bool Esigual(Material2MaterialDisolver Otro)
	{
		return Otro != null && Otro.MaterialOriginal == MaterialOriginal && Otro.MaterialDisolver == MaterialDisolver;
	}

	/// <summary>Destruye la copia de disolver (el original es del objeto y se queda).</summary>
	public void Dispose()
	{
		if (MaterialDisolver != null) UnityEngine.Object.Destroy(MaterialDisolver);
		MaterialDisolver = null;
	}
}
