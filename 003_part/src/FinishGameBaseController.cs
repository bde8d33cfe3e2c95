/*
 * Base for the finish-condition editor panels. Init stores the data, activates the object and
 * stretches it to fill its parent, and ToForm is an empty hook for subclasses. ToData raises the
 * mini-game change event after subclasses have copied their form values, and subclasses use Cancel
 * to ignore writes while they fill the form.
 */
using UnityEngine;

public class FinishGameBaseController : MonoBehaviour
{
    public FinishGameBase_data Data;
    public RectTransform MyRect;
    FinishGameController Padre;
    public bool Cancel = false;
    public virtual void Init(FinishGameBase_data FinishGameBase, FinishGameController Padre )
    {
        Data = FinishGameBase;
        this.gameObject.SetActive(true);
        // A zero anchored position and zero sizeDelta make the rect match its anchors exactly.
        MyRect.anchoredPosition = Vector2.zero;
        MyRect.sizeDelta = Vector2.zero;
        MyRect.transform.localScale = Vector3.one;
        this.Padre = Padre;

    }

    public virtual void ToForm()
    {
    }
    public virtual void ToData()
    {
        MinijuegoBase.MinijuegoChangeRaiseEvent();
    }
}
