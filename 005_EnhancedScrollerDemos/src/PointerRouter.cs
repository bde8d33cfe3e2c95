/*
 * Raises OnEnter whenever the pointer enters this UI object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class PointerRouter : MonoBehaviour, IPointerEnterHandler
{
    public event Action OnEnter;

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnEnter?.Invoke();
    }
}
