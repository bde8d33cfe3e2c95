/*
 * Joystick whose background appears under the touch when Floating; each drag is reported through
 * ChangeValue, and every physics step while held through OnInteractuando.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// UnityEvent carrying the joystick vector, serialisable so listeners can be wired in the
/// Inspector.
/// </summary>
[System.Serializable]
public class JoystrickCambiado : UnityEngine.Events.UnityEvent<Vector2> { }

public class FloatingJoystick : Joystick
{
	public JoystrickCambiado ChangeValue = new JoystrickCambiado();
	public JoystrickCambiado OnInteractuando = new JoystrickCambiado();
	Vector2 joystickCenter = Vector2.zero;
	public bool Floating = true;
	public bool AutoReset;
	public bool interactuando;
	void Start()
	{
		if (Floating)
		{
			background.gameObject.SetActive(false);
        }
        else
        {
			handle.anchoredPosition = (inputVector * background.sizeDelta.x / 2f) * handleLimit;
		}
	}

	/// <summary>
	/// Held state also ends when the left mouse button is released; the vector is still invoked
	/// once in that step.
	/// </summary>
	private void FixedUpdate()
	{
		if (interactuando)
		{
			if (Input.GetMouseButtonUp(0))
			{
				interactuando = false;
			}
			OnInteractuando.Invoke(this.inputVector);
		}

	}

	public override void OnDrag(PointerEventData eventData)
	{
		Vector2 dragPosition = eventData.position;
		Vector2 direction = dragPosition - joystickCenter;

		inputVector = (direction.magnitude > background.sizeDelta.x / 2f) ? direction.normalized : direction / (background.sizeDelta.x / 2f);

		handle.anchoredPosition = (inputVector * background.sizeDelta.x / 2f) * handleLimit;

		this.ChangeValue.Invoke(inputVector);
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		background.gameObject.SetActive(true);
		if (Floating)
			background.position = eventData.position;

		if (Floating)
			handle.anchoredPosition = Vector2.zero;

		// The centre is the press point even when not Floating, so drags are measured from where
		// the touch began.
		joystickCenter = eventData.position;
		interactuando = true;
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		if (Floating)
		{
			background.gameObject.SetActive(false);
		}

		// Without Floating or AutoReset the stick keeps its last vector after release.
		if (Floating || AutoReset)
		{
			inputVector = Vector2.zero;
			handle.anchoredPosition = (inputVector * background.sizeDelta.x / 2f) * handleLimit;
		}
		interactuando = false;
	}
}
