// The author's own code, missing from the tree, written from its callers: Buoyancy, what makes a body
// float: while enabled it is one of the water's floating objects (EnviromentPTW.AddObjetoFlotante) and
// the water steps it in its FixedUpdate (FixedUpdatePTW): below the water level its Rigidbody is
// pushed up in proportion to how deep it is, and slowed.
using UnityEngine;

public class Buoyancy : MonoBehaviour
{
	/// <summary>La altura de la superficie del agua.</summary>
	public float NivelAgua;
	/// <summary>Aceleración hacia arriba por metro hundido.</summary>
	public float Flotabilidad = 15f;
	/// <summary>Frenado dentro del agua (por segundo).</summary>
	public float Frenado = 2f;
	public Rigidbody Rigidbody;

	/// <summary>Cuánto está hundido ahora (0 fuera del agua).</summary>
	public float Profundidad { get; private set; }

	private void OnEnable()
	{
		if (Rigidbody == null) Rigidbody = GetComponent<Rigidbody>();
		EnviromentPTW.AddObjetoFlotante(this);
	}

	private void OnDisable()
	{
		EnviromentPTW.RemoveObjetoFlotante(this);
	}

	public void FixedUpdatePTW()
	{
		if (!enabled || Rigidbody == null) return;
		Profundidad = Mathf.Max(0f, NivelAgua - transform.position.y);
		if (Profundidad <= 0f) return;
		Rigidbody.AddForce(Vector3.up * (Flotabilidad * Profundidad), ForceMode.Acceleration);
		Rigidbody.velocity = Rigidbody.velocity * Mathf.Clamp01(1f - Frenado * Time.fixedDeltaTime);
	}

	/// <summary>Dibuja la línea de flotación (el motor de este programa no dibuja nada).</summary>
	public void OnRenderObjectPTW()
	{
		if (Profundidad > 0f) Debug.DrawLine(transform.position, new Vector3(transform.position.x, NivelAgua, transform.position.z), Color.cyan);
	}
}
