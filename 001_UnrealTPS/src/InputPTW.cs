// The author's own code, missing from the tree, written from its callers: InputPTW, the program's input
// facade over UnityEngine.Input, with a focus "module": while a panel has called SetModuloActivo(its
// name), keys asked for with another module name are not seen; "" is nobody: every module's keys are
// seen (the panels give the focus back with SetModuloActivo() / ReleaseModuloActivo, and the editor
// keeps its keys, CintaMain .UpdateYTeclado:458); a key asked with "" is a global key, seen whoever holds the focus
// (the editor's own "" keys while it holds it, PanelTipoSelectorController:566, CintaMain .UpdateYTeclado:449; its
// Escape and M while the script editor holds it, .UpdateYTeclado:393); in play (IsPlayingPresentacion) the keyboard
// is the player's: no focus hides a key (nothing gives the vehicles the focus, PlaneMovement:164,
// VehicleController_PTW:563, and the editor keeps its own from its Init, CintaMain .MainYEventos:289, through
// Play_Click). Also the cursor switches (CursorActivar/CursorDesactivar/CursorSwich and the
// CursorVisibleChange event), the weapon-number keys and the camera-offset keys. CursorPTW wraps the
// engine's Cursor; MouseButtonPTW names the mouse buttons.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public enum MouseButtonPTW
{
	Left = 0,
	Right = 1,
	Middle = 2,
	LeftButton = 0,
}

public static class InputPTW
{
	/// <summary>El arma que se elige con las teclas de número (1 = la primera).</summary>
	public enum TipoArmaPTW : byte
	{
		Pintura = 0,
	}

	public delegate void CursorVisibleDelegate(bool Activo);

	/// <summary>Cuando CursorActivar/CursorDesactivar/CursorSwich cambian el cursor: true si queda visible.</summary>
	public static event CursorVisibleDelegate CursorVisibleChange;

	/// <summary>El módulo que tiene el foco del teclado; "" ninguno.</summary>
	public static string ModuloActivo = "";

	/// <summary>El arma elegida con la última tecla de número (255: ninguna).</summary>
	public static TipoArmaPTW TipoArma = (TipoArmaPTW)255;

	/// <summary>Lo que dijo el último Update: true cuando la cámara se mueve con el ratón (modo cámara).</summary>
	public static bool ModoCamara;

	#region Modulos
	/// <summary>Da el foco del teclado a un módulo ("" lo quita).</summary>
	public static void SetModuloActivo(string Modulo = "")
	{
		ModuloActivo = Modulo ?? "";
	}

	/// <summary>Quita el foco si lo tiene ese módulo.</summary>
	public static void ReleaseModuloActivo(string Modulo)
	{
		if (ModuloActivo == (Modulo ?? "")) ModuloActivo = "";
	}

	private static bool Permitido(string Modulo, bool CualquierModulo, bool ComprobarInputField)
	{
		if (ComprobarInputField && EsInputFieldCurrentSelectedObject) return false;
		return CualquierModulo || string.IsNullOrEmpty(Modulo) || ModuloActivo == "" || ModuloActivo == Modulo || HelperCache.IsPlayingPresentacion;
	}
	#endregion

	#region Teclas
	/// <summary>
	/// La tecla se ha pulsado en este frame y el módulo tiene el foco, nadie lo tiene, la tecla es global ("") o se juega (o CualquierModulo).
	/// ComprobarInputField: no cuenta mientras se escribe en un campo de texto.
	/// </summary>
	public static bool GetKeyDown(KeyCode Tecla, string Modulo = "", bool CualquierModulo = false, bool ComprobarInputField = false)
	{
		return Input.GetKeyDown(Tecla) && Permitido(Modulo, CualquierModulo, ComprobarInputField);
	}

	/// <summary>La tecla está pulsada y el módulo tiene el foco, nadie lo tiene, la tecla es global ("") o se juega (o CualquierModulo).</summary>
	public static bool GetKey(KeyCode Tecla, string Modulo = "", bool CualquierModulo = false, bool ComprobarInputField = false)
	{
		return Input.GetKey(Tecla) && Permitido(Modulo, CualquierModulo, ComprobarInputField);
	}

	public static bool Control
	{
		get { return Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand); }
	}

	public static bool Shift
	{
		get { return Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift); }
	}

	public static bool Alt
	{
		get { return Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt); }
	}

	public static bool escapeDown
	{
		get { return Input.GetKeyDown(KeyCode.Escape); }
	}

	public static bool Enter
	{
		get { return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter); }
	}

	public static bool Cancel
	{
		get { return Input.GetKeyDown(KeyCode.Escape); }
	}

	public static bool Fire1
	{
		get { return Input.GetMouseButton(0) || Input.GetKey(KeyCode.LeftControl); }
	}

	/// <summary>Tabulador, espacio o Enter pulsados en este frame (aceptar una palabra del autocompletado).</summary>
	public static bool esTabBarraEnter()
	{
		return Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter);
	}

	public static bool Arrow_Up { get { return Input.GetKeyDown(KeyCode.UpArrow); } }
	public static bool Arrow_Down { get { return Input.GetKeyDown(KeyCode.DownArrow); } }
	public static bool Arrow_Left { get { return Input.GetKeyDown(KeyCode.LeftArrow); } }
	public static bool Arrow_Right { get { return Input.GetKeyDown(KeyCode.RightArrow); } }

	/// <summary>Mandos de movimiento (WASD o flechas), mientras se pulsan.</summary>
	public static bool Up { get { return Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow); } }
	public static bool Down { get { return Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow); } }
	public static bool Left { get { return Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow); } }
	public static bool Right { get { return Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow); } }

	public static float Horizontal { get { return Input.GetAxis("Horizontal"); } }
	public static float Vertical { get { return Input.GetAxis("Vertical"); } }

	/// <summary>Correr: Shift pulsado / soltado en este frame.</summary>
	public static bool Sprint_down { get { return Input.GetKeyDown(KeyCode.LeftShift); } }
	public static bool Sprint_up { get { return Input.GetKeyUp(KeyCode.LeftShift); } }

	/// <summary>Encender/apagar las luces (L).</summary>
	public static bool Luces_Down { get { return Input.GetKeyDown(KeyCode.L) && Permitido("", false, true); } }
	/// <summary>Activar/desactivar el occlusion culling (O).</summary>
	public static bool OclusionCulling_Down { get { return Input.GetKeyDown(KeyCode.O) && Permitido("", false, true); } }
	/// <summary>Guardar el arma (0). Tecla de juego: la leen los jugadores en play mode, con el foco en el módulo que sea
	/// (el editor se queda con el foco, CintaMain .MainYEventos:289), salvo mientras se escribe.</summary>
	public static bool DesactivarArma { get { return Input.GetKeyDown(KeyCode.Alpha0) && Permitido("", true, true); } }

	/// <summary>
	/// True si en este frame se ha pulsado una tecla de número 1-9; TipoArma pasa a ser esa arma
	/// (1 = la primera, Pintura). Tecla de juego como DesactivarArma: cualquier módulo, salvo mientras se escribe.
	/// </summary>
	public static bool GetKeyDown_Arma
	{
		get
		{
			if (!Permitido("", true, true)) return false;
			for (int i = 0; i < 9; i++)
			{
				if (Input.GetKeyDown(KeyCode.Alpha1 + i))
				{
					TipoArma = (TipoArmaPTW)i;
					return true;
				}
			}
			return false;
		}
	}
	#endregion

	#region Raton
	public static bool GetMouseButton(int Boton) { return Input.GetMouseButton(Boton); }
	public static bool GetMouseButton(MouseButtonPTW Boton) { return Input.GetMouseButton((int)Boton); }
	public static bool GetMouseButtonDown(int Boton) { return Input.GetMouseButtonDown(Boton); }
	public static bool GetMouseButtonDown(MouseButtonPTW Boton) { return Input.GetMouseButtonDown((int)Boton); }
	public static bool GetMouseButtonUp(int Boton) { return Input.GetMouseButtonUp(Boton); }
	public static bool GetMouseButtonUp(MouseButtonPTW Boton) { return Input.GetMouseButtonUp((int)Boton); }

	/// <summary>Botón derecho o central pulsado.</summary>
	public static bool PulsadosBotonesAuxiliaresRaton
	{
		get { return Input.GetMouseButton(1) || Input.GetMouseButton(2); }
	}

	public static float Mouse_X { get { return Input.GetAxis("Mouse X"); } }
	public static float Mouse_Y { get { return Input.GetAxis("Mouse Y"); } }

	/// <summary>Lo que se ha movido el ratón en este frame (ejes Mouse X / Mouse Y).</summary>
	public static Vector2 MouseDelta { get { return new Vector2(Mouse_X, Mouse_Y); } }

	/// <summary>La rueda del ratón en este frame.</summary>
	public static Vector2 MouseWheel { get { return Input.mouseScrollDelta; } }

	public static int touchCount { get { return Input.touchCount; } }

	public static float GetAxis(string Eje)
	{
		return Input.GetAxis(Eje);
	}
	#endregion

	#region Camara
	/// <summary>
	/// Desplazamiento de la cámara pedido en este frame: x con el teclado numérico 4/6, y con 2/8,
	/// z con la rueda del ratón.
	/// </summary>
	public static Vector3 CamaraOffset
	{
		get
		{
			float x = (Input.GetKey(KeyCode.Keypad6) ? 1f : 0f) - (Input.GetKey(KeyCode.Keypad4) ? 1f : 0f);
			float y = (Input.GetKey(KeyCode.Keypad8) ? 1f : 0f) - (Input.GetKey(KeyCode.Keypad2) ? 1f : 0f);
			return new Vector3(x, y, Input.mouseScrollDelta.y);
		}
	}

	/// <summary>Volver la cámara a su sitio (teclado numérico 5).</summary>
	public static bool CamaraOffsetReset { get { return Input.GetKeyDown(KeyCode.Keypad5); } }

	/// <summary>En VR: recolocar la cámara (teclado numérico 0).</summary>
	public static bool ColocarCamaraVR { get { return Input.GetKeyDown(KeyCode.Keypad0); } }

	/// <summary>En VR: cuánto mover la cámara en este frame (flechas con Alt, un centímetro por frame).</summary>
	public static Vector3 DeltaCamaraVR
	{
		get
		{
			if (!Alt) return Vector3.zero;
			float x = (Input.GetKey(KeyCode.RightArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.LeftArrow) ? 1f : 0f);
			float z = (Input.GetKey(KeyCode.UpArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.DownArrow) ? 1f : 0f);
			return new Vector3(x, 0f, z) * 0.01f;
		}
	}

	/// <summary>Una vez por frame, desde el controlador activo: si la cámara va con el ratón.</summary>
	public static void Update(bool ModoCamara)
	{
		InputPTW.ModoCamara = ModoCamara;
	}
	#endregion

	#region Cursor
	/// <summary>Cursor visible y libre.</summary>
	public static void CursorActivar()
	{
		CursorPTW.visible = true;
		CursorPTW.lockState = CursorLockMode.None;
		if (CursorVisibleChange != null) CursorVisibleChange(true);
	}

	/// <summary>Cursor oculto y bloqueado (mirar con el ratón).</summary>
	public static void CursorDesactivar()
	{
		CursorPTW.visible = false;
		CursorPTW.lockState = CursorLockMode.Locked;
		if (CursorVisibleChange != null) CursorVisibleChange(false);
	}

	public static void CursorSwich()
	{
		if (CursorPTW.visible) CursorDesactivar();
		else CursorActivar();
	}

	/// <summary>True mientras el objeto seleccionado de la UI es un campo de texto.</summary>
	public static bool EsInputFieldCurrentSelectedObject
	{
		get
		{
			EventSystem es = EventSystem.current;
			if (es == null) return false;
			GameObject go = es.currentSelectedGameObject;
			if (go == null) return false;
			return go.GetComponent<UnityEngine.UI.InputField>() != null || go.GetComponent<TMPro.TMP_InputField>() != null;
		}
	}
	#endregion
}

/// <summary>El cursor del motor.</summary>
public static class CursorPTW
{
	public static bool visible
	{
		get { return Cursor.visible; }
		set { Cursor.visible = value; }
	}

	public static CursorLockMode lockState
	{
		get { return Cursor.lockState; }
		set { Cursor.lockState = value; }
	}

	/// <summary>La imagen del cursor que se ha pedido (el motor de este programa no dibuja el cursor).</summary>
	public static Texture2D Textura;
	public static Vector2 PuntoActivo;

	public static void SetCursor(Texture2D Textura, Vector2 Punto, CursorMode Modo)
	{
		CursorPTW.Textura = Textura;
		PuntoActivo = Punto;
	}
}
