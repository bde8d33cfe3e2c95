// The author's own code, missing from the tree, written from its callers (MainHurricanePTW): XRRigPTW,
// the VR player rig of the VR test scene: which hands and controllers work (left and right), the
// controller type (the index of the scene's dropdown) and the body it carries. Teleporting asks
// BeforeTeleportEvent first (a listener may cancel), moves the body and raises AfterTeleportEvent.
using UnityEngine;

/// <summary>El tipo de control del jugador VR: el índice del desplegable de la escena.</summary>
public enum HVRPlayerControllerType
{
}

public class XRRigPTW : MonoBehaviour
{
	public delegate void BeforeTeleportDelegate(ref bool Cancel);
	public delegate void AfterTeleportDelegate(Vector3 PositionToTeleport);
	public event BeforeTeleportDelegate BeforeTeleportEvent;
	public event AfterTeleportDelegate AfterTeleportEvent;

	public bool ManoIzquierda;
	public bool MandoIzquierdo;
	public bool ManoDerecha;
	public bool MandoDerecho;
	public HVRPlayerControllerType TipoControl;
	public Transform Player;

	public void Init(bool ManoIzquierda, bool MandoIzquierdo, bool ManoDerecha, bool MandoDerecho, HVRPlayerControllerType TipoControl, Transform Player)
	{
		this.ManoIzquierda = ManoIzquierda;
		this.MandoIzquierdo = MandoIzquierdo;
		this.ManoDerecha = ManoDerecha;
		this.MandoDerecho = MandoDerecho;
		this.TipoControl = TipoControl;
		this.Player = Player;
	}

	/// <summary>Lleva al jugador (o al rig si no tiene) a esa posición y giro, si nadie lo cancela.</summary>
	public void SetPositionRotationPlayer(Vector3 Position, Quaternion Rotation)
	{
		bool Cancel = false;
		BeforeTeleportEvent?.Invoke(ref Cancel);
		if (Cancel)
			return;
		Transform T = Player != null ? Player : transform;
		T.SetPositionAndRotation(Position, Rotation);
		AfterTeleportEvent?.Invoke(Position);
	}
}
