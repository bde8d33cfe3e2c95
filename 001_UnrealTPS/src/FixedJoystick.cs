/*
 * Joystick whose centre is fixed at the background's screen position, computed once in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FixedJoystick : Joystick
{
    [Header("Fixed Joystick")]
    Vector2 joystickPosition = Vector2.zero;
    Camera cam = new Camera();

	void Start()
	{
		joystickPosition = RectTransformUtility.WorldToScreenPoint(cam, background.position);
	}

	public override void OnDrag(PointerEventData eventData)
	{
		Vector2 dragPosition = eventData.position;
		Vector2 direction = dragPosition - joystickPosition;

		// Radius is half the background width: width 200, a drag 50 px right gives (0.5, 0), 150
		// px gives (1, 0).
		inputVector = (direction.magnitude > background.sizeDelta.x / 2f) ? direction.normalized : direction / (background.sizeDelta.x / 2f);
		handle.anchoredPosition = (inputVector * background.sizeDelta.x / 2f) * handleLimit;
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		OnDrag(eventData);
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		inputVector = Vector2.zero;
		handle.anchoredPosition = Vector2.zero;
	}


}
