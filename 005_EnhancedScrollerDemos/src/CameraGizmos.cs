using UnityEngine;

/// <summary>
/// Draws the virtual camera's view volume, DOF near plane and focus plane on each render. While
/// gizmos are shown, it also marks the follow and look-at targets every frame.
/// </summary>
public class CameraGizmos : MonoBehaviour
{
	/// <summary>
	/// Backed by Vcam.ShowCameraFrustrum rather than a field, so toggling here changes the setting
	/// on the virtual camera itself.
	/// </summary>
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

	internal CinemachinePTW Vcam;

	public DrawPoligonPTW_Controller Controller;

	private bool marcocamaraactivo;

	private Transform camTransform;

	private Transform Cameramaintransform;

	private void Awake()
	{
		PTWGizmos = new PTWGizmos(FrustrumMaterial);
		// This copy of CamaraSecundaria supplies the near and far clip planes of the outer volume.
		// ActivarRenderCamara parents it under this object.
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
			// The box marks the look-at point with the tracker offset applied, the same point
			// DrawGizmos draws its sight line to.
			IMDraw.Box3D(Vcam.LookAt.position + Vcam.TrackerOffsetOriented, new Vector3(0.15f, 0.15f, 0.15f), Color.magenta, 0f);
			if (!Vcam.Follow.IsNull())
			{
				IMDraw.Line3D(Vcam.Follow.position, camTransform.position, Color.red, 0f);
				// Each label sits halfway along its line.
				IMDraw.TextMesh((Vcam.Follow.position + camTransform.position) * 0.5f, Quaternion.LookRotation(camTransform.forward, Vector3.Cross(camTransform.position, Vcam.Follow.position)), 2.5f, Color.red, "Following");
			}
			IMDraw.TextMesh((Vcam.LookAt.position + camTransform.position) * 0.5f, Quaternion.LookRotation(camTransform.forward, Vector3.Cross(camTransform.position, Vcam.LookAt.position)), 2.5f, Color.magenta, "Look At");
		}
	}

	private void DrawGizmos()
	{
		// OnRenderObject runs for every camera. Drawing only for Camera.main keeps the volume out
		// of other views, including the nodal camera's.
		if (Camera.current == null || Camera.main == null)
		{
			return;
		}
		if (Camera.current != Camera.main)
		{
			return;
		}
		// These copies are read before the fields are overwritten from Vcam below, so each frame
		// draws with the previous frame's near, far and focus values.
		float dOFNearLimit = _dofNearLimit;
		float dOFFarLimit = _dofFarLimit;
		float focusDistance = _focusDist;
		// Points below are built in local space looking down +Z. The matrix places them at this
		// object's position, rotation and scale.
		Matrix4x4 matrix = Matrix4x4.TRS(base.transform.position, base.transform.rotation, base.transform.lossyScale);
		if (PTWGizmos == null)
		{
			PTWGizmos = new PTWGizmos();
		}
		PTWGizmos.matrix = matrix;
		Vector3 vector = Vector3.forward * dOFNearLimit;
		Vector3 vector2 = Vector3.forward * dOFFarLimit;
		Vector3 vector3 = Vector3.forward * focusDistance;
		Vector3 vector4 = Vector3.forward * _nodalCamera.nearClipPlane;
		Vector3 vector5 = Vector3.forward * _nodalCamera.farClipPlane;
		float num = 0f;
		num = Vcam.FieldOfView;
		DOFFarLimit = Vcam.farClipPlane;
		DOFNearLimit = Vcam.nearClipPlane;
		FocusDistance = Vcam.focalLength;
		// Half-extent at distance d is d·tan(fov/2). For example, fov 60 at d 10 gives about 5.77.
		// The same factor is used vertically, so every rectangle is square.
		float num2 = Mathf.Tan((float)System.Math.PI / 180f * (num / 2f));
		float num3 = num2 * dOFNearLimit;
		float num4 = num2 * dOFFarLimit;
		float num5 = num2 * focusDistance;
		float num6 = num2 * _nodalCamera.nearClipPlane;
		float num7 = num2 * _nodalCamera.farClipPlane;
		Vector3 vector6 = Vector3.right * num3;
		Vector3 vector7 = Vector3.right * num4;
		Vector3 vector8 = Vector3.right * num5;
		Vector3 vector9 = Vector3.right * num6;
		Vector3 vector10 = Vector3.right * num7;
		float num8 = Mathf.Tan((float)System.Math.PI / 180f * (num / 2f));
		num3 = num8 * dOFNearLimit;
		num4 = num8 * dOFFarLimit;
		num5 = num8 * focusDistance;
		num6 = num8 * _nodalCamera.nearClipPlane;
		num7 = num8 * _nodalCamera.farClipPlane;
		Vector3 vector11 = Vector3.up * num3;
		Vector3 vector12 = Vector3.up * num4;
		Vector3 vector13 = Vector3.up * num5;
		Vector3 vector14 = Vector3.up * num6;
		Vector3 vector15 = Vector3.up * num7;
		// In each group of four corners the order is bottom-left, top-left, bottom-right,
		// top-right around the plane centre.
		Vector3 vector16 = vector - vector6 - vector11;
		Vector3 vector17 = vector - vector6 + vector11;
		Vector3 vector18 = vector + vector6 - vector11;
		Vector3 vector19 = vector + vector6 + vector11;
		Vector3 vector20 = vector3 - vector8 - vector13;
		Vector3 vector21 = vector3 - vector8 + vector13;
		Vector3 vector22 = vector3 + vector8 - vector13;
		Vector3 vector23 = vector3 + vector8 + vector13;
		Vector3 vector24 = vector2 - vector7 - vector12;
		Vector3 vector25 = vector2 - vector7 + vector12;
		Vector3 vector26 = vector2 + vector7 - vector12;
		Vector3 vector27 = vector2 + vector7 + vector12;
		Vector3 vector28 = vector4 - vector9 - vector14;
		Vector3 vector29 = vector4 - vector9 + vector14;
		Vector3 vector30 = vector4 + vector9 - vector14;
		Vector3 vector31 = vector4 + vector9 + vector14;
		Vector3 vector32 = vector5 - vector10 - vector15;
		Vector3 vector33 = vector5 - vector10 + vector15;
		Vector3 vector34 = vector5 + vector10 - vector15;
		Vector3 vector35 = vector5 + vector10 + vector15;
		// Outer volume: the far rectangle plus four edges from the nodal camera's near corners to
		// its far corners.
		PTWGizmos.color = new Color(0f, 1f, 1f, 2f);
		PTWGizmos.DrawLine(vector32, vector34);
		PTWGizmos.DrawLine(vector33, vector35);
		PTWGizmos.DrawLine(vector32, vector33);
		PTWGizmos.DrawLine(vector34, vector35);
		PTWGizmos.DrawLine(vector28, vector32);
		PTWGizmos.DrawLine(vector30, vector34);
		PTWGizmos.DrawLine(vector29, vector33);
		PTWGizmos.DrawLine(vector31, vector35);
		// DOF near rectangle, outlined and then filled with a faint box. Yellow below is the focus
		// plane.
		PTWGizmos.color = Color.cyan;
		PTWGizmos.DrawLine(vector16, vector18);
		PTWGizmos.DrawLine(vector16, vector17);
		PTWGizmos.DrawLine(vector17, vector19);
		PTWGizmos.DrawLine(vector18, vector19);
		PTWGizmos.color = new Color(0f, 1f, 1f, 0.1f);
		PTWGizmos.DrawBox(vector17, vector19, vector16, vector18);
		PTWGizmos.color = Color.yellow;
		PTWGizmos.DrawLine(vector20, vector22);
		PTWGizmos.DrawLine(vector20, vector21);
		PTWGizmos.DrawLine(vector21, vector23);
		PTWGizmos.DrawLine(vector22, vector23);
		// Sight line from the camera to its look-at point with the tracker offset applied.
		if (Vcam != null && Vcam.LookAt != null)
		{
			PTWGizmos.color = new Color(1f, 0f, 1f, 0.5f);
			PTWGizmos.DrawLine(base.gameObject.transform.position, Vcam.LookAt.position + Vcam.TrackerOffsetOriented);
		}
	}

	public void ActivarTodo(bool Valor, bool ShowFocus)
	{
		ActivarRenderCamara(Valor);
		ActivarCamaraICON(Valor, ShowFocus);
	}

	public void ActivarRenderCamara(bool Valor)
	{
		try
		{
			base.gameObject.SetActive(Valor);
			_nodalCamera.gameObject.SetActive(Valor);
			// After each call the nodal camera sits at this object's origin with no local
			// rotation, so it renders from the camera's pose.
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
		// The screen icon only changes while the program is playing.
		if (helperPTW.isPlayingPrograma)
		{
			cameraTV.SetActive(Valor);
			marcocamaraactivo = Valor;
		}
	}
}
