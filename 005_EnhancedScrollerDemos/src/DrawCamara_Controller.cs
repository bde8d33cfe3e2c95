/*
 * Editor controller for a camera object. It ties its selection state to an orange look-at keyframe
 * marker, exposes the object's transform, and serializes the camera to XML. It turns
 * translation-gizmo drags into changes of the virtual camera's follow offset instead of moving the
 * object directly. Awake caches the transform and the child CameraGizmos, so Position and Rotation
 * work only after Awake has run.
 */
using UnityEngine;

public class DrawCamara_Controller : DrawPoligonPTW_Controller
{
	public bool AplicarDeltaDragOrientado;

	public float DragAmount = 2f;

	public override bool Seleccionado
	{
		get
		{
			return base.Seleccionado;
		}
		set
		{
			// Selecting the camera deselects the marker and shows it only while the camera is
			// selected; RefreshGizmo then moves it into place.
			base.Seleccionado = value;
			if (LookAtKeyNaranja != null)
			{
				LookAtKeyNaranja.Seleccionado = false;
				LookAtKeyNaranja.Visible(value);
			}
			RefreshGizmo();
		}
	}

	public CinemachinePTW VCam;

	public Vector3 StartDrag;

	public CameraGizmos CameraGizmos;

	public Vector3 TransposerAmoritguacion;

	internal KeyFrameNaranjaController LookAtKeyNaranja;

	private Transform Transform;

	private Vector3 AssetPosition0;

	public override void RefreshGizmo()
	{
		if (LookAtKeyNaranja == null)
		{
			return;
		}
		LookAtKeyNaranja.Visible(Seleccionado);
		// A hidden or deleted camera leaves the marker wherever it was.
		if (!Seleccionado || Eliminado)
		{
			return;
		}
		if (VCam.LookAt != null)
		{
			// The marker sits on the look-at target shifted by TrackerOffsetOriented and copies
			// the target's rotation.
			LookAtKeyNaranja.position = VCam.LookAt.position + VCam.TrackerOffsetOriented;
			LookAtKeyNaranja.transform.rotation = VCam.LookAt.rotation;
		}
		else
		{
			LookAtKeyNaranja.Visible(false);
		}
	}

	public Vector3 Position
	{
		get
		{
			return Transform.position;
		}
		set
		{
			Transform.position = value;
		}
	}

	public Quaternion Rotation
	{
		get
		{
			return Transform.rotation;
		}
		set
		{
			Transform.rotation = value;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	public override AssetMesh AssetMesh
	{
		get
		{
			return base.AssetMesh;
		}
		set
		{
			// Assigning an asset points every pivot and object reference of the base controller at
			// this single game object, then builds the whole-object vertex gizmo.
			base.AssetMesh = value;
			AssetMesh.Controller = this;
			ObjectOffset = base.gameObject.transform;
			RotacionObject = base.gameObject.transform;
			VerticesPivot = base.gameObject.transform;
			VerticesPivot_Oculto = base.gameObject;
			VerticesOcultos = base.gameObject;
			Objeto = base.gameObject;
			VerticeGizmoObjetoEntero_Crear();
		}
	}

	public void Awake()
	{
		Transform = base.gameObject.transform;
		// includeInactive lets this find the gizmo child even while that child is disabled.
		CameraGizmos = GetComponentInChildren<CameraGizmos>(includeInactive: true);
	}

	public PathGameObject PathActivo
	{
		get
		{
			return AssetMesh.Asset.PathActivo;
		}
	}

	public System.Text.StringBuilder ToXML()
	{
		PTW_XML pTW_XML = new PTW_XML();
		// Wraps the asset XML and the virtual camera XML in one node named after the asset, with a
		// Cam closing node.
		pTW_XML.CrearNodo("N--T", AssetMesh.Nombre);
		pTW_XML.XML.Append(AssetMesh.Asset.ToXML());
		pTW_XML.XML.Append(AssetMesh.Asset.VirtualCamara.ToXML());
		return pTW_XML.CrearNodoFinal("Cam", pTW_XML.XML);
	}

	public override void DragEnd()
	{
	}

	public override void DragTranslationStart()
	{
		// Records where the gizmo starts, so each DragTranslationUpdate can measure movement from
		// it.
		StartDrag = helperPTW.CintaMain_MeshEditor.ActiveGizmo.PositionGizmo_Real;
		AssetPosition0 = Asset.Position;
	}

	public override void DragStart()
	{
		DragTranslationStart();
	}

	internal override void DragTranslationUpdate()
	{
		// Offsets change only while the brain's ActualizarPosicionCamaraPrincipaloSecundaria flag
		// is false.
		if (!helperPTW.CineMachineCorePTW.Brain.ActualizarPosicionCamaraPrincipaloSecundaria)
		{
			VCam.Transposer.ModificandoOffset = true;
			// Movement since the last update. Start (0,0,0) and gizmo at (1,0,0) give delta
			// (-1,0,0), and subtracting that delta raises the follow offset by 1 on x.
			Vector3 delta = StartDrag - helperPTW.CintaMain_MeshEditor.ActiveGizmo.PositionGizmo_Real;
			// The conjugate of the reference orientation turns the world-space delta into the
			// transposer's own frame, for use when AplicarDeltaDragOrientado is set.
			Vector3 deltaOrientado = VCam.Transposer.GetReferenceOrientation().Conjugate() * delta;
			if (AplicarDeltaDragOrientado)
			{
				VCam.Transposer.m_FollowOffset -= deltaOrientado;
			}
			else
			{
				VCam.Transposer.m_FollowOffset -= delta;
			}
			// The visible position comes from the new offset, so the local shift is cleared. The
			// gizmo snaps to where the camera really ends up, and StartDrag is reset so the next
			// update applies only new movement.
			Asset.PositionTransformada.localPosition = Vector3.zero;
			Asset.DispararMoviendoEvent(VCam.Transposer.m_FollowOffset);
			helperPTW.CineMachineCorePTW.Brain.ActualizarCamara(VCam);
			helperPTW.CintaMain_MeshEditor.ActiveGizmo.PositionGizmo_Real = Asset.PositionTransformada.position;
			StartDrag = helperPTW.CintaMain_MeshEditor.ActiveGizmo.PositionGizmo_Real;
		}
	}

	public override void DragTranslationEnd()
	{
		// Clears the flag set during drag updates and drops any remaining local shift.
		VCam.Transposer.ModificandoOffset = false;
		Asset.PositionTransformada.localPosition = Vector3.zero;
	}
}
