/*
 * Base for per-game property forms, each marked with a Tipo so the options screen can pick the
 * right template. Init stores the game and fills the form, and ToData raises the
 * properties-changed event for subclasses. SetFinishGameController moves the shared
 * finish-condition editor into PadreFinisGameController, stretches it to fill and initialises it
 * with the stored game, so Init must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using Dropdown = UnityEngine.UI.Dropdown;
using UIWidgets;
using TMPro;

public class PropiedadesMiniJuegoBaseController : MonoBehaviour {

    [HideInInspector]
    public FinishGameController finishGameController;

    public Transform PadreFinisGameController;

    public TipoMinijuego Tipo;
    [SerializeField] MinijuegoBase Minijuego;
     
    public bool Cancel=false;

    public virtual void Init(MinijuegoBase minijuego)
    {


        this.Minijuego = minijuego;
        ToForm();

    }

    public virtual void ToData()
    {
        MinijuegoBase.MinijuegoPropiedadesCambiado_RaiseEvent();
    }

   

    public virtual void ToForm()
    {
    }

    public virtual void SetFinishGameController(FinishGameController finishGameController)
    {
        this.finishGameController = finishGameController;
        finishGameController.transform.SetParent(PadreFinisGameController);
        finishGameController.gameObject.SetActive(true);

        finishGameController.MyRect.anchoredPosition = Vector2.zero;
        finishGameController.MyRect.sizeDelta = Vector2.zero;
        finishGameController.MyRect.transform.localScale= Vector3.one ;

        

        // This uses the game stored by Init; before Init it is only whatever was serialised into
        // the field.
        finishGameController.Init(Minijuego);
    }
}
