/*
 * Shows and hides the buttons of an object panel, each picked by casting a TipoBotonPanelObjeto
 * value to an int index into Botones, so the list order must follow the enum order. Awake starts
 * every button hidden. After that, BotonVisible and PonerIsOn act on one entry at a time.
 * Show(count, mode) turns the panel on and shows the AlingCenter button only for a
 * multi-selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelObjetoController : MonoBehaviour
{
    [SerializeField]
    List<GameObject> Botones = new List<GameObject>();

    RectTransform RectTransform;
    public GridLayoutGroup Grid;
    public RectTransform Content;
    public VerticalLayoutGroup VerticalLayout;
    public GameObject ContentOpciones;
    public UVSObjetoEnteroController UVsObjetoEntero;

    void Awake() 
    {
        for (int i = 0; i < Botones.Count; i++)
        {
            Botones[i].SetActive(false);
        }
        RectTransform = this.GetComponent<RectTransform>();
    }

    public void BotonVisible(TipoBotonPanelObjeto Tipo, bool visible)
    {
        RectTransform = this.GetComponent<RectTransform>();
        // When IsNull reports the component missing, Awake runs again and hides every button
        // before the requested one is set.
        if (RectTransform.IsNull())
        {
            Awake();
        }
        Botones[(int)Tipo].SetActive(visible);
    }

    public void Update()
    {
    }

    public void PonerIsOn(TipoBotonPanelObjeto Tipo,bool IsOn)
    {

        var Toggle = Botones[(int)Tipo].GetComponent<Toggle>();
        // A button with no Toggle component is left as it is.
        if (Toggle != null)
        {
            Toggle.isOn = IsOn;
        }
    }
    public void Show()
    {
        this.gameObject.SetActive(true);
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    internal void Show(int count, HelperCache.TipoModoSeleccion modoSeleccionActiva)
    {
        this.gameObject.SetActive(true);
        // Example: count 3 in ModoSeleccionMulti shows AlingCenter, while count 1 or any other
        // mode hides it.
        if ((count > 1)&&(modoSeleccionActiva == HelperCache.TipoModoSeleccion.ModoSeleccionMulti))
        {
            BotonVisible(TipoBotonPanelObjeto.AlingCenter, true);
        }
        else
        {
            BotonVisible(TipoBotonPanelObjeto.AlingCenter, false);
        }
    }

    internal void ContentOpcionesShow()
    {
        
    }

    internal void ContentOpcionesHide()
    {
        
    }
}
