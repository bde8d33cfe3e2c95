/*
 * Draws debug overlays for a virtual camera. In OnRenderObject it builds a wireframe frustum with
 * clip, near depth-of-field and focus planes, drawn through a PTWGizmos helper in this object's
 * local space. In LateUpdate it draws immediate-mode markers and labels for the look-at and follow
 * targets. The gizmo flag is not stored here but passed straight through to
 * Vcam.ShowCameraFrustrum, so Vcam must be set before any of these callbacks run. Awake creates
 * the helper and a clone of CamaraSecundaria whose clip planes bound the frustum, and
 * ActivarRenderCamara parents that clone under this object and toggles both.
 */
using UnityEngine;

public class CameraGizmos : MonoBehaviour
{
	[SerializeField]
	private bool _showGizmos
	{
		get
		{
			return Vcam.ShowCameraFrustrum;
		}
		set
		{
			Vcam.ShowCameraFrustrum = value;
		}
	}

	public bool ShowGizmos
	{
		get
		{
			return _showGizmos;
		}
		set
		{
			_showGizmos = value;
		}
	}

	public Material FrustrumMaterial;

	[SerializeField]
	private string _filmFormatName;

	private Camera _nodalCamera;

	[SerializeField]
	private int _lensIndex;

	[SerializeField]
	private float _dofFarLimit;

	[SerializeField]
	private float _dofNearLimit;

	[SerializeField]
	private float _focusDist;

	public float FocusDistanceRorection = 96f;

	public string FilmFormatName
	{
		get
		{
			return _filmFormatName;
		}
		set
		{
			_filmFormatName = value;
		}
	}

	public int IndexOfLens
	{
		get
		{
			return _lensIndex;
		}
		set
		{
			_lensIndex = value;
		}
	}

	public float DOFFarLimit
	{
		get
		{
			return _dofFarLimit;
		}
		set
		{
			_dofFarLimit = value;
		}
	}

	public float DOFNearLimit
	{
		get
		{
			return _dofNearLimit;
		}
		set
		{
			_dofNearLimit = value;
		}
	}

	public float FocusDistance
	{
		get
		{
			return _focusDist;
		}
		set
		{
			_focusDist = value;
		}
	}

	public bool ShowBody;

	public GameObject cameraTV;

	private PTWGizmos PTWGizmos;

	private Vector2 Resolucion0 = new Vector2(0f, 0f);

	public Camera CamaraSecundaria;

	private Rect wRect = new Rect(20f, 20f, 300f, 350f);

	/// <summary>
	/// Source of the field of view, clip planes, focal length, look-at and follow targets and the
	/// gizmo flag; every draw path dereferences it.
	/// </summary>
	internal CinemachinePTW Vcam;

	public DrawPoligonPTW_Controller Controller;

	private bool marcocamaraactivo;

	private Transform camTransform;

	private Transform Cameramaintransform;

	private void Awake()
	{
		PTWGizmos = new PTWGizmos(FrustrumMaterial);
		// The clone's near and far clip planes set where the drawn frustum starts and ends in
		// DrawGizmos.
		_nodalCamera = Object.Instantiate(CamaraSecundaria);
		_nodalCamera.name = "Camara";
		camTransform = base.gameObject.transform;
	}

	private void Start()
	{
		UpdateCamBody();
		Cameramaintransform = helperPTW.CintaMain_MeshEditor.TPCamera.transform;
	}

	public void MostrarGizmosEnfoque(bool valor)
	{
		ShowGizmos = valor;
	}

	private void UpdateCamBody()
	{
	}

	private void OnRenderObject()
	{
		// OnRenderObject fires once per rendering camera; DrawGizmos itself filters out every
		// camera but the main one.
		if (_showGizmos)
		{
			DrawGizmos();
		}
	}

	private void LateUpdate()
	{
		// The follow line and its label are drawn only when a follow target is set.
		if (_showGizmos && !Vcam.LookAt.IsNull())
		{
			// The 0f duration keeps the box for a single frame, so LateUpdate must redraw it each
			// frame; the box marks the look-at point shifted by TrackerOffsetOriented.
			IMDraw.Box3D(Vcam.LookAt.position + Vcam.TrackerOffsetOriented, new Vector3(0.15f, 0.15f, 0.15f), Color.magenta, 0f);
			if (!Vcam.Follow.IsNull())
			{
				IMDraw.Line3D(Vcam.Follow.position, camTransform.position, Color.red, 0f);
				// The label sits at the midpoint of camera and target, faces along the camera's
				// forward axis and is rolled by the cross product of the two positions; e.g.
				// camera (0,0,10) and follow (10,0,10) give midpoint (5,0,10).
				IMDraw.TextMesh((Vcam.Follow.position + camTransform.position) * 0.5f, Quaternion.LookRotation(camTransform.forward, Vector3.Cross(camTransform.position, Vcam.Follow.position)), 2.5f, Color.red, "Following");
			}
			IMDraw.TextMesh((Vcam.LookAt.position + camTransform.position) * 0.5f, Quaternion.LookRotation(camTransform.forward, Vector3.Cross(camTransform.position, Vcam.LookAt.position)), 2.5f, Color.magenta, "Look At");
		}
	}

	private void DrawGizmos()
	{
		// Without this filter the gizmos would also be drawn into scene views and secondary
		// cameras such as the nodal clone.
		if (Camera.current == null || Camera.main == null)
		{
			return;
		}
		if (Camera.current != Camera.main)
		{
			return;
		}
		// These are read before the properties are overwritten from Vcam further down, so the
		// planes drawn in this call use the values stored by the previous call.
		float dOFNearLimit = _dofNearLimit;
		float dOFFarLimit = _dofFarLimit;
		float focusDistance = _focusDist;
		// All corners below are built along the local forward axis; this matrix carries them into
		// world space at this object's pose and scale.
		Matrix4x4 matrix = Matrix4x4.TRS(base.transform.position, base.transform.rotation, base.transform.lossyScale);
		if (PTWGizmos == null)
		{
			PTWGizmos = new PTWGizmos();
		}
		PTWGizmos.matrix = matrix;
		Vector3 dofNearCentre = Vector3.forward * dOFNearLimit;
		Vector3 dofFarCentre = Vector3.forward * dOFFarLimit;
		Vector3 focusCentre = Vector3.forward * focusDistance;
		Vector3 clipNearCentre = Vector3.forward * _nodalCamera.nearClipPlane;
		Vector3 clipFarCentre = Vector3.forward * _nodalCamera.farClipPlane;
		float fieldOfView = 0f;
		fieldOfView = Vcam.FieldOfView;
		// Stores the Vcam values for the next call; this call keeps the snapshots taken above.
		DOFFarLimit = Vcam.farClipPlane;
		DOFNearLimit = Vcam.nearClipPlane;
		FocusDistance = Vcam.focalLength;
		// Half the cross-section per unit of distance: tan(fov/2) with degrees converted to
		// radians. For fov 60 this is about 0.577, so a plane 10 units ahead is about 5.77 units
		// from centre to edge.
		float halfWidthFactor = Mathf.Tan((float)System.Math.PI / 180f * (fieldOfView / 2f));
		float dofNearHalfSize = halfWidthFactor * dOFNearLimit;
		float dofFarHalfSize = halfWidthFactor * dOFFarLimit;
		float focusHalfSize = halfWidthFactor * focusDistance;
		float clipNearHalfSize = halfWidthFactor * _nodalCamera.nearClipPlane;
		float clipFarHalfSize = halfWidthFactor * _nodalCamera.farClipPlane;
		Vector3 dofNearRight = Vector3.right * dofNearHalfSize;
		Vector3 dofFarRight = Vector3.right * dofFarHalfSize;
		Vector3 focusRight = Vector3.right * focusHalfSize;
		Vector3 clipNearRight = Vector3.right * clipNearHalfSize;
		Vector3 clipFarRight = Vector3.right * clipFarHalfSize;
		// Uses the same tangent as the width, so every drawn cross-section is square and does not
		// follow the screen's aspect ratio.
		float halfHeightFactor = Mathf.Tan((float)System.Math.PI / 180f * (fieldOfView / 2f));
		dofNearHalfSize = halfHeightFactor * dOFNearLimit;
		dofFarHalfSize = halfHeightFactor * dOFFarLimit;
		focusHalfSize = halfHeightFactor * focusDistance;
		clipNearHalfSize = halfHeightFactor * _nodalCamera.nearClipPlane;
		clipFarHalfSize = halfHeightFactor * _nodalCamera.farClipPlane;
		Vector3 dofNearUp = Vector3.up * dofNearHalfSize;
		Vector3 dofFarUp = Vector3.up * dofFarHalfSize;
		Vector3 focusUp = Vector3.up * focusHalfSize;
		Vector3 clipNearUp = Vector3.up * clipNearHalfSize;
		Vector3 clipFarUp = Vector3.up * clipFarHalfSize;
		// Each plane's corners are its centre plus or minus its half-width and half-height
		// vectors.
		Vector3 dofNearBottomLeft = dofNearCentre - dofNearRight - dofNearUp;
		Vector3 dofNearTopLeft = dofNearCentre - dofNearRight + dofNearUp;
		Vector3 dofNearBottomRight = dofNearCentre + dofNearRight - dofNearUp;
		Vector3 dofNearTopRight = dofNearCentre + dofNearRight + dofNearUp;
		Vector3 focusBottomLeft = focusCentre - focusRight - focusUp;
		Vector3 focusTopLeft = focusCentre - focusRight + focusUp;
		Vector3 focusBottomRight = focusCentre + focusRight - focusUp;
		Vector3 focusTopRight = focusCentre + focusRight + focusUp;
		Vector3 dofFarBottomLeft = dofFarCentre - dofFarRight - dofFarUp;
		Vector3 dofFarTopLeft = dofFarCentre - dofFarRight + dofFarUp;
		Vector3 dofFarBottomRight = dofFarCentre + dofFarRight - dofFarUp;
		Vector3 dofFarTopRight = dofFarCentre + dofFarRight + dofFarUp;
		Vector3 clipNearBottomLeft = clipNearCentre - clipNearRight - clipNearUp;
		Vector3 clipNearTopLeft = clipNearCentre - clipNearRight + clipNearUp;
		Vector3 clipNearBottomRight = clipNearCentre + clipNearRight - clipNearUp;
		Vector3 clipNearTopRight = clipNearCentre + clipNearRight + clipNearUp;
		Vector3 clipFarBottomLeft = clipFarCentre - clipFarRight - clipFarUp;
		Vector3 clipFarTopLeft = clipFarCentre - clipFarRight + clipFarUp;
		Vector3 clipFarBottomRight = clipFarCentre + clipFarRight - clipFarUp;
		Vector3 clipFarTopRight = clipFarCentre + clipFarRight + clipFarUp;
		// Far clip rectangle, then the four edges running from the near clip corners to the far
		// clip corners; the near clip rectangle itself is not outlined.
		PTWGizmos.color = new Color(0f, 1f, 1f, 2f);
		PTWGizmos.DrawLine(clipFarBottomLeft, clipFarBottomRight);
		PTWGizmos.DrawLine(clipFarTopLeft, clipFarTopRight);
		PTWGizmos.DrawLine(clipFarBottomLeft, clipFarTopLeft);
		PTWGizmos.DrawLine(clipFarBottomRight, clipFarTopRight);
		PTWGizmos.DrawLine(clipNearBottomLeft, clipFarBottomLeft);
		PTWGizmos.DrawLine(clipNearBottomRight, clipFarBottomRight);
		PTWGizmos.DrawLine(clipNearTopLeft, clipFarTopLeft);
		PTWGizmos.DrawLine(clipNearTopRight, clipFarTopRight);
		PTWGizmos.color = Color.cyan;
		// Near depth-of-field plane, first as an outline, then as a translucent filled box.
		PTWGizmos.DrawLine(dofNearBottomLeft, dofNearBottomRight);
		PTWGizmos.DrawLine(dofNearBottomLeft, dofNearTopLeft);
		PTWGizmos.DrawLine(dofNearTopLeft, dofNearTopRight);
		PTWGizmos.DrawLine(dofNearBottomRight, dofNearTopRight);
		PTWGizmos.color = new Color(0f, 1f, 1f, 0.1f);
		PTWGizmos.DrawBox(dofNearTopLeft, dofNearTopRight, dofNearBottomLeft, dofNearBottomRight);
		// Focus plane, outline only.
		PTWGizmos.color = Color.yellow;
		PTWGizmos.DrawLine(focusBottomLeft, focusBottomRight);
		PTWGizmos.DrawLine(focusBottomLeft, focusTopLeft);
		PTWGizmos.DrawLine(focusTopLeft, focusTopRight);
		PTWGizmos.DrawLine(focusBottomRight, focusTopRight);
		// The line ends at the same look-at point plus offset as the magenta box drawn in
		// LateUpdate.
		if (Vcam != null && Vcam.LookAt != null)
		{
			PTWGizmos.color = new Color(1f, 0f, 1f, 0.5f);
			PTWGizmos.DrawLine(base.gameObject.transform.position, Vcam.LookAt.position + Vcam.TrackerOffsetOriented);
		}
	}

	public void ActivarTodo(bool Valor, bool ShowFocus)
	{
		// The render toggle runs first, so this object is already active or inactive when the icon
		// is switched.
		ActivarRenderCamara(Valor);
		ActivarCamaraICON(Valor, ShowFocus);
	}

	public void ActivarRenderCamara(bool Valor)
	{
		// Any exception is caught and ignored, so if a step throws, the steps after it are skipped
		// without notice.
		try
		{
			base.gameObject.SetActive(Valor);
			_nodalCamera.gameObject.SetActive(Valor);
			// Parenting with a zero local pose makes the clone follow this object's position and
			// rotation exactly.
			_nodalCamera.transform.SetParent(base.gameObject.transform);
			_nodalCamera.transform.localPosition = Vector3.zero;
			_nodalCamera.transform.localRotation = Quaternion.identity;
		}
		catch (System.Exception)
		{
		}
	}

	public void ActivarCamaraICON(bool Valor, bool showFocus)
	{
		// The icon and the marcocamaraactivo flag change only while the program is playing;
		// otherwise the call does nothing.
		if (helperPTW.isPlayingPrograma)
		{
			cameraTV.SetActive(Valor);
			marcocamaraactivo = Valor;
		}
	}
}
