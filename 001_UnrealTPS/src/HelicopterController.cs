// The author's own code, missing from the tree, written from its callers (PlayerControllerHelicopteroPTW,
// PanelHelicopteroController, PlayersControllersCam, PlayerController): HelicopterController, the
// helicopter a player flies, the sibling of PlaneMovement. Shift/Control raise and lower the engine
// force (up to EngineForceMax, lifting against gravity; EffectiveHeight is where the lift fades out),
// Up/Down tilt it forward and back (ForwardForce pushes it along, ForwardTiltForce tilts it), and
// Left/Right turn it (TurnTiltForce banks it). It gives the instrument panel heading, pitch, roll,
// speed and height, and raises ExplosionEvent for the hits of its weapons.
using System.Collections.Generic;
using EVP;
using UnityEngine;

public class HelicopterController : MonoBehaviour
{
	public float EngineForceMax = 30f;
	public float ForwardForce = 10f;
	public float ForwardTiltForce = 20f;
	public float TurnTiltForce = 30f;
	public float TurnForce = 3f;
	/// <summary>La altura a la que el rotor deja de sostener (la sustentación baja con la altura).</summary>
	public float EffectiveHeight = 100f;
	/// <summary>Lo que sube o baja la fuerza del motor por paso de física.</summary>
	public float EngineDelta = 0.5f;
	/// <summary>La fuerza actual del motor.</summary>
	public float EngineForce;
	public float Actualspeed;
	public float heading;
	public float pitch;
	public float roll;
	public AnchorVR_PTW AnchorVR_PTW;
	public PlaneMovementAnimacionesController PlaneMovementAnimacionesController = new PlaneMovementAnimacionesController();
	public List<GameObject> Colisionados = new List<GameObject>();
	internal VehicleCameraController CamaraController;
	internal PlayerControllerHelicopteroPTW Player;

	public delegate void explosiondelegado(Vector3 posicion, BalaItemPTW bala, Transform Target);
	public event explosiondelegado ExplosionEvent;

	private Rigidbody rb;
	private Vector2 Inclinacion;
	private bool EnPlayMode;

	public Vector3 VelocidadRigidBody { get { return rb != null ? rb.velocity : Vector3.zero; } }
	public float Altura { get { return transform.position.y; } }

	private void Awake()
	{
		if (AnchorVR_PTW == null)
			AnchorVR_PTW = GetComponentInChildren<AnchorVR_PTW>(true);
	}

	private void Start()
	{
		rb = GetComponent<Rigidbody>();
		if (rb == null)
		{
			rb = gameObject.AddComponent<Rigidbody>();
			rb.useGravity = true;
		}
		rb.interpolation = RigidbodyInterpolation.Interpolate;
		PlaneMovementAnimacionesController.init(GetComponentInChildren<AnimacionesAnim3d_Controller>(), CamaraController);
		PlaneMovementAnimacionesController.Explosion += ExplosionEvento;
	}

	/// <summary>Lo enlaza con el jugador que lo pilota.</summary>
	public void Init(PlayerControllerHelicopteroPTW Player)
	{
		this.Player = Player;
		if (Player != null && Player.VCC != null)
			CamaraController = Player.VCC;
	}

	private void UpdateAngulos()
	{
		heading = Mathf.Atan2(transform.forward.z, transform.forward.x) * Mathf.Rad2Deg;
		Vector3 adelantePlano = Vector3.ProjectOnPlane(transform.forward, Vector3.up);
		pitch = Vector3.SignedAngle(adelantePlano, transform.forward, transform.right) * -1f;
		Vector3 derechaPlano = Vector3.ProjectOnPlane(transform.right, Vector3.up);
		roll = Vector3.SignedAngle(derechaPlano, transform.right, transform.forward);
	}

	private void FixedUpdate()
	{
		if (rb == null)
			return;
		UpdateAngulos();
		if (!EnPlayMode)
			return;

		if (InputPTW.GetKeyDown_Arma)
			PlaneMovementAnimacionesController.SeleccionarArma(InputPTW.TipoArma);
		PlaneMovementAnimacionesController.Disparar_Arma(InputPTW.GetKey(KeyCode.Z, name));

		// Motor: sube con Shift, baja con Control.
		if (InputPTW.Shift)
			EngineForce = Mathf.Min(EngineForce + EngineDelta, EngineForceMax);
		if (InputPTW.Control)
			EngineForce = Mathf.Max(EngineForce - EngineDelta, 0f);

		// Inclinación: adelante/atrás y giro, que vuelve a cero sin teclas.
		float objetivoX = InputPTW.Up ? 1f : (InputPTW.Down ? -1f : 0f);
		float objetivoY = InputPTW.Right ? 1f : (InputPTW.Left ? -1f : 0f);
		Inclinacion.x = Mathf.MoveTowards(Inclinacion.x, objetivoX, Time.fixedDeltaTime * 2f);
		Inclinacion.y = Mathf.MoveTowards(Inclinacion.y, objetivoY, Time.fixedDeltaTime * 2f);

		// Sustentación: la del motor, menos cuanto más cerca de EffectiveHeight.
		float factorAltura = EffectiveHeight > 0f ? Mathf.Clamp01(1f - Altura / EffectiveHeight) : 1f;
		rb.AddRelativeForce(Vector3.up * EngineForce * factorAltura * rb.mass);
		rb.AddRelativeForce(Vector3.forward * Inclinacion.x * ForwardForce * rb.mass);
		rb.AddRelativeTorque(Vector3.up * Inclinacion.y * TurnForce * rb.mass);

		// La carrocería se inclina hacia donde va.
		Quaternion objetivo = Quaternion.Euler(Inclinacion.x * ForwardTiltForce, transform.eulerAngles.y, -Inclinacion.y * TurnTiltForce);
		rb.MoveRotation(Quaternion.Slerp(rb.rotation, objetivo, Time.fixedDeltaTime * 2f));

		Actualspeed = rb.velocity.magnitude;
		if (EngineForce > 0f)
			PlaneMovementAnimacionesController.MotoresNormal(true, EngineForce, EngineForceMax);
	}

	private void OnCollisionEnter(Collision collision)
	{
		Colisionados.AddIfnoExist(collision.gameObject);
	}

	private void OnCollisionExit(Collision collision)
	{
		Colisionados.Remove(collision.gameObject);
	}

	internal void ExplosionEvento(Vector3 position, BalaItemPTW bala, Transform Target)
	{
		if (ExplosionEvent != null)
			ExplosionEvent.Invoke(position, bala, Target);
	}

	/// <summary>Motor parado, derecho y sin inclinación.</summary>
	public void Reset()
	{
		EngineForce = 0f;
		Actualspeed = 0f;
		Inclinacion = Vector2.zero;
		transform.rotation = Quaternion.identity;
		if (rb != null)
		{
			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
		}
	}

	internal void OnEnterPlayMode()
	{
		EnPlayMode = true;
	}

	internal void OnExitPlayMode()
	{
		EnPlayMode = false;
		PlaneMovementAnimacionesController.StopAll();
	}

	internal void Hide()
	{
		gameObject.SetActive(false);
	}
}
