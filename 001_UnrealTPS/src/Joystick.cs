/*
 * Base on-screen joystick: receives drag and pointer events through empty virtual handlers for
 * subclasses and exposes inputVector's components as Horizontal and Vertical.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class Joystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
	[Header("Components")]
	public RectTransform background;
	public RectTransform handle;

	[Header("Options")]
	[Range(0f, 2f)] public float handleLimit = 1f;
	public Vector2 inputVector = Vector2.zero;

	public float Horizontal { get { return inputVector.x; } }
	public float Vertical { get { return inputVector.y; } }

	public virtual void OnDrag(PointerEventData eventData)
	{
		
	}

	public virtual void OnPointerDown(PointerEventData eventData)
	{
		
	}

	public virtual void OnPointerUp(PointerEventData eventData)
	{
		
	}
}
