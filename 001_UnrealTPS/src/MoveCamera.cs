using UnityEngine;

public class MoveCamera : MonoBehaviour
{
	//Obsoletos
	public bool RefresRateEnabled = false;
	public float RefreshRateDelta = 0f;
	public bool Disabled = false;

	public bool isPanning = false;
	public bool _isRotating = false;
	public bool isZooming = false;

	public bool isRotating { get { return _isRotating; } set { _isRotating = value; } }
	public Transform TransformadaParaMover;
	Vector3 mouseOrigin0;
	public bool MouseWheel;
	public Camera Camara;
	bool UpdateMouseOriginNextFrame = false;
	bool DespuesdeUpdateMouseOriginNextFrame = false;
	bool Down;

	#region Template
	public bool AutoSpeed = true;
	public float RefreshRate = .16f;
	public float turnSpeed = 4f;      // Speed of camera turning when mouse moves in along an axis
	public float turnSpeedPlayMode = 10f;      // Speed of camera turning when mouse moves in along an axis
	public float panSpeed = 4f;       // Speed of the camera when being panned
	public float panSpeedPlayMode = 4f;       // Speed of the camera when being panned
	public float PanSpeedMultiplicador = 1f;       // Speed of the camera when being panned
	public float zoomSpeedWheel = 4f;      // Speed of the camera going back and forth
	public float zoomSpeedSmooth = 10f;      // Speed of the camera going back and forth
	public float zoomSpeedSmoothPlayMode = 10f; // Speed of the camera going back and forth
	public Vector3 mouseOrigin = new Vector3(22, 9, 1974);   // Position of cursor when mouse dragging starts
	public bool Activo = true;
	public float PanningSensibilidad = 2f;
	#endregion



	public void OnDisable()
	{
	}
	public void OnEnable()
	{

	}

	void Start()
	{
		if (Camara == null)
			Camara = Camera.main;
		if (TransformadaParaMover == null)
			TransformadaParaMover = transform;
	}

	void ActivarMoveCamera(bool Valor)
	{
		Activo = Valor;
	}

	// Update is called once per frame
	public void Update()
	{

		if (Input.GetKey(KeyCode.LeftControl))
			PanSpeedMultiplicador = 10f;
		else
			PanSpeedMultiplicador = 1f;

		//Para corregir que salte al doble de distancia al mover el mouse al haber tocado un borde
		if (UpdateMouseOriginNextFrame)
		{
			// A warped cursor would otherwise read as one huge drag. This frame only resamples the
			// origin and returns, so the warp distance never reaches the camera.
			mouseOrigin = Input.mousePosition;
			UpdateMouseOriginNextFrame = false;
			DespuesdeUpdateMouseOriginNextFrame = true; //para saber que tiene que leer la posicion sin mover el mouse


			//se trajo el codigo aca porque if else... y surgia poor que tenia que moverse un poco el mouse
			//entonces nunca se llamaba a Update
			//esto solo sirve para corregir el salto, pero entonces no regresa al update
			return;
		}


		//Obsoletos
		RefreshRateDelta += Time.deltaTime;

		// AutoSpeed overwrites the inspector speeds every frame.
		if (AutoSpeed)
		{
			turnSpeed = 25;        // Speed of camera turning when mouse moves in along an axis
			panSpeed = 5;        // Speed of the camera when being panned
			zoomSpeedWheel = 0.15f;       // Speed of the camera going back and forth 
			zoomSpeedSmooth = 10;       // Speed of the camera going back and forth
		}

		if (Camara == null)
			Camara = Camera.main;




		if (Camera.main == null)
			return;

		if (Disabled)
			return;

		if (Input.GetMouseButton(1) && !Input.GetMouseButton(0))
		{
			isRotating = true; //para liberar el raycast
		}


		if (Input.GetMouseButton(2) && Input.touchCount != 3)
		{
			isPanning = true;
		}


		// Holding both buttons means zoom, and rotation is cleared so the same delta is not also
		// applied as a turn.
		if ((Input.GetMouseButton(1) && Input.GetMouseButton(0))
			|| (Input.GetMouseButton(1) && Input.GetMouseButton(0))
			|| (Input.GetMouseButton(1) && Input.GetMouseButton(0)))
		{
			isZooming = true;
			isRotating = false;
		}
		//Aclaramos que ya no son True
		if (Input.GetMouseButton(1) == false)
		{
			isRotating = false;
		}

		if (Input.GetMouseButton(2) == false)
		{
			isPanning = false;
		}
		if (Input.GetMouseButton(1) == false || Input.GetMouseButton(0) == false)
		{
			isZooming = false;
		}

		if (MouseWheel)
		{
			float Scroll = InputPTW.GetAxis("Mouse ScrollWheel");
			if (Scroll != 0)
			{

				// Ctrl gives 100x and Shift a further 10x, so both together move 1000 times
				// zoomSpeedWheel per scroll unit.
				float Multiplicador = Input.GetKey(KeyCode.LeftControl) == false ?
					1 :
					100;

				if (Input.GetKey(KeyCode.LeftShift))
					Multiplicador *= 10;

				TransformadaParaMover.Translate(Scroll * Multiplicador * zoomSpeedWheel * TransformadaParaMover.forward, Space.World);
			}
		}

		Vector3 pos;
		// This is the per-frame mouse delta in viewport units. With a full-screen camera 1920
		// pixels wide, a 96-pixel move gives pos.x = 0.05, which at turnSpeed 25 yaws 1.25
		// degrees.
		pos = Camara.ScreenToViewportPoint((Input.mousePosition - mouseOrigin));

		// With no movement, return before the origin update and the edge wrap, since both need a
		// delta.
		if (pos == Vector3.zero)
		{
			return;
		}


		#region Arreglo de error de movimiento de mouse forzado para entrar a unity
		// A delta over ten viewport sizes is treated as a jump rather than a drag, so only the
		// origin is resampled. This branch also consumes the flag set after a cursor warp, so the
		// first real movement after a warp moves nothing.
		if (pos.x > 10 || pos.y > 10 || pos.z > 10 || DespuesdeUpdateMouseOriginNextFrame)
		{
			mouseOrigin = Input.mousePosition; //Para evitar que las camaras se muevan wacho cuando volves a mover el mouse de la posicion anrior
											   //Esto hace que la camara se mueva mucho cuando volves a mover el mouse a una posicion que resultaba en un movimiento beuno
			DespuesdeUpdateMouseOriginNextFrame = false;
			return;
		}
		#endregion

		//Move Camera
		if (isRotating)
		{
			TransformadaParaMover.RotateAround(TransformadaParaMover.position, TransformadaParaMover.right, -pos.y * turnSpeed);
			// Yaw turns around world up, not the local axis, so repeated drags build up no roll.
			TransformadaParaMover.RotateAround(TransformadaParaMover.position, Vector3.up, pos.x * turnSpeed);
		}
		if (isPanning)
		{
			Vector3 move = new Vector3(
				pos.x * panSpeed * PanSpeedMultiplicador,
				pos.y * panSpeed * PanSpeedMultiplicador,
				0);
			// The move is negated so the scene follows the cursor.
			TransformadaParaMover.Translate(-move, Space.Self);
		}
		if (isZooming)
		{

			Vector3 move = pos.y * zoomSpeedSmooth * TransformadaParaMover.forward;
			TransformadaParaMover.Translate(move, Space.World);
		}

		//Actualizar el mouse para cambiar de direccion
		mouseOrigin = Input.mousePosition;
		UpdateMouseOriginNextFrame = false;


		// While dragging, a cursor past a screen edge is moved to the opposite edge so the drag
		// never runs out of room. Edges come from Screen.currentResolution, which is the monitor,
		// not the window.
		if (isZooming || isPanning || isRotating)
		{
			//https://forum.unity.com/threads/is-it-possible-to-move-the-cursor-as-well.874087/
			//Movimiento de cursor dentro del pyshic engine
			//Que no nos quedemos sin movimiento nunca

			//x =0
			if (mouseOrigin.x <= 0)
			{
				ProMouse.Instance.SetCursorPosition(Screen.currentResolution.width,(int)mouseOrigin.y);
				UpdateMouseOriginNextFrame = true;
			}
			//x = Screen.Width
			if (mouseOrigin.x >= Screen.currentResolution.width - 1)
			{
				ProMouse.Instance.SetCursorPosition(0, (int)mouseOrigin.y);
				UpdateMouseOriginNextFrame = true;
			}
			//y=0
			if (mouseOrigin.y <= 0)
			{
				ProMouse.Instance.SetCursorPosition((int)mouseOrigin.x, Screen.currentResolution.height);
				UpdateMouseOriginNextFrame = true;
			}
			Down = pos.y < 0;

			//y=screen.height
			if (
				mouseOrigin.y >= Screen.currentResolution.height -150 && !Down)
			{
				ProMouse.Instance.SetCursorPosition((int)mouseOrigin.x, 0);
				UpdateMouseOriginNextFrame = true;
			}
		}
	}

	private void UpdatePlaymode()
	{
		//Obsoletos
		RefreshRateDelta += Time.deltaTime;

		if (AutoSpeed)
		{
			turnSpeed = 5;        // Speed of camera turning when mouse moves in along an axis
			panSpeed = 1;        // Speed of the camera when being panned
			zoomSpeedWheel = 0.15f;       // Speed of the camera going back and forth 
			zoomSpeedSmooth = 1;       // Speed of the camera going back and forth

			if (Camara == null)
				Camara = Camera.main;

			if (Disabled)
			{
				return;
			}

			// Here the origin is taken only on button press, so the delta grows with distance from
			// the press point and speed follows how far the mouse is held away.
			if (Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(0))
			{
				mouseOrigin = Input.mousePosition;
				isRotating = true;
			}


			if (Input.GetMouseButtonDown(2) && Input.touchCount != 3)
			{
				mouseOrigin = Input.mousePosition;
				isPanning = true;
			}
			if ((Input.GetMouseButtonDown(1) && Input.GetMouseButtonDown(0))
				|| (Input.GetMouseButton(1) && Input.GetMouseButtonDown(0))
				|| (Input.GetMouseButtonDown(1) && Input.GetMouseButton(0)))
			{
				mouseOrigin = Input.mousePosition;
				isZooming = true;
			}
			if (Input.GetMouseButton(1) == false || Input.GetMouseButton(0) == true)
			{
				isRotating = false;
			}

			if (Input.GetMouseButton(2) == false)
			{
				isPanning = false;
			}
			if (Input.GetMouseButton(1) == false || Input.GetMouseButton(0) == false)
			{
				isZooming = false;
			}

			// With the limit on, the frame that crosses RefreshRate resets the timer and moves
			// nothing.
			if (RefreshRateDelta > RefreshRate && RefresRateEnabled)
			{
				RefreshRateDelta = 0;
			}
			else
			{
				//Move Camera
				if (isRotating)
				{
					Vector3 pos;
					pos = Camara.ScreenToViewportPoint((Input.mousePosition - mouseOrigin));
					TransformadaParaMover.RotateAround(TransformadaParaMover.position, TransformadaParaMover.right, -pos.y * turnSpeedPlayMode);
					TransformadaParaMover.RotateAround(TransformadaParaMover.position, Vector3.up, pos.x * turnSpeedPlayMode);
				}
				if (isPanning)
				{
					Vector3 pos;
					pos = Camara.ScreenToViewportPoint((Input.mousePosition - mouseOrigin));

					Vector3 move = new Vector3(
						pos.x * panSpeed * PanSpeedMultiplicador,
						pos.y * panSpeed * PanSpeedMultiplicador,
						0);
					TransformadaParaMover.Translate(move, Space.World);

				}
				if (isZooming)
				{
					Vector3 pos;
					pos = Camara.ScreenToViewportPoint((Input.mousePosition - mouseOrigin));
					Vector3 move = pos.y * zoomSpeedSmoothPlayMode * TransformadaParaMover.forward;
					TransformadaParaMover.Translate(move, Space.World);
				}

			}
		}

	}


}
