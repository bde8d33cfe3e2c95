/*
 * Forwards a pointer click or a submit on a dropdown item to the owning DropdownPTW. That dropdown
 * then selects the first option whose text equals this item's label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class DropDownItemController : MonoBehaviour
    , IPointerClickHandler
    , ISubmitHandler
{
    public Text Label;
    public DropdownPTW Dropdown;

    private void Awake()
    {
    }

    public void Pointer_Click()
    {
        Dropdown.Selecccionado(Label.text);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Pointer_Click();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        Pointer_Click();
    }
}
