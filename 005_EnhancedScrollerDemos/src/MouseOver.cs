using UnityEngine;
using UnityEngine.EventSystems;

public class MouseOver : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// OnMouseEnter and OnMouseExit only fire for a Collider under the mouse. The EventSystem
    /// pointer handlers below are separate.
    /// </summary>
    private void OnMouseEnter()
    {
        Debug.Log("Enter");
    }

    private void OnMouseExit()
    {
        Debug.Log("Exit");
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Pointer enter and exit from the EventSystem are received here but ignored.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
}
