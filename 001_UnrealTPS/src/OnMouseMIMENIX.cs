/*
 * Forwards Unity's mouse enter, over and exit callbacks on this object's collider to three
 * inspector-assigned UnityEvents, skipping any left null.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnMouseMIMENIX : MonoBehaviour
{
    public UnityEvent OnMouseEnterMIMENIX;
    public UnityEvent OnMouseOverMIMENIX;
    public UnityEvent OnMouseExitMIMENIX;
    private void OnMouseEnter()
    {
        OnMouseEnterMIMENIX?.Invoke();

    }
    private void OnMouseOver()
    {
        OnMouseOverMIMENIX?.Invoke();

    }
    private void OnMouseExit()
    {
        OnMouseExitMIMENIX?.Invoke();

    }
}
