using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Representa cada uno de los items del panel de control de los key frames de animacion
/// </summary>
public class SliderKeyItemController : MonoBehaviour
{
    public TextMeshProUGUI Label; // Etiqueta de texto que muestra informacion sobre el key item

    public Image Icon; // Imagen del icono del key item

    [SerializeField]
    Slider Slider; // Componente slider de sistema UI, usado para controlar los cambios de valores por la interfaz de usuario

    public RectTransform Linea; // Rectangulo que une un key con el siguiente

    public List<SliderData> datas = new List<SliderData>(); // Lista de datos para controlar el estado actualizacion del slider

    public FranjaItemController Franja; // Controlador de elementos de franja para indicar los cambios de key en el panel de control

    public RectTransform Handle; // Punto de ajuste del slider

    public float LongitudTotalPixeles // Longitud total del slider
    {
        get
        {
            return this.RectTransform.rect.width;
        }
    }

    /// <summary>
    /// Uses the last entry of datas, which must not be empty. At 0.3 with the next key at 0.5 this
    /// gives 0.2; at 0.8 with no next key it gives 1 - 0.8 = 0.2.
    /// </summary>
    public float LongitudTramo // Longitud total de un tramo entre el key, siendo a 0 los keys contiguos
    {
        get
        {
            int d = datas.Count - 1;
            if (datas[d].Next != null)
            {
                return this.datas[d].Next.porcentaje - this.datas[d].porcentaje;
            }
            return 1f - this.datas[d].porcentaje;
        }
    }

    public Color Color // color del key
    {
        get
        {
            return Icon.color;
        }
        set
        {
            this.Icon.color = value;
        }
    }

    internal void datasClear()
    {
        datas.Clear();
    }

    RectTransform RectTransform; // Transform del componente

    bool Cargando = false;

    public float value // Valor actual del componente slider
    {
        get
        {
            return this.Slider.value;
        }
        set
        {
            // OnValueChange returns at once while Cargando is set, so a value set from code does
            // not run the move logic or the veto event.
            Cargando = true;
            this.Slider.value = value;
            Cargando = false;
        }
    }

    internal void datasAdd(SliderData sliderData)
    {
        this.datas.Add(sliderData);
    }

    internal void Anchors(RectTransform rect)
    {
        // Anchors must run before LongitudTotalPixeles is read, because RectTransform is only
        // assigned here.
        RectTransform = GetComponentInChildren<RectTransform>();
        RectTransform.anchoredPosition = rect.anchoredPosition;
        RectTransform.sizeDelta = rect.sizeDelta;        
    }

    public void RefreshLineaIntermedia() {  // Reajusta el tamaño de las lineas de separacion entre los keys
        try
        {
            if (datas != null)
            {
                int d = datas.Count - 1;
                // The line starts at this handle and spans to the next key's handle in world x.
                if (datas[d].Next != null && datas[d].Next.SliderKeyItemController != null)
                {
                    this.Linea.sizeDelta = new Vector2(datas[d].Next.SliderKeyItemController.Handle.position.x - this.Handle.position.x, this.Linea.sizeDelta.y);
                    this.Linea.position = new Vector3(this.Handle.position.x, this.Linea.position.y, this.Linea.position.z);
                }
                // This handle moved, so the previous key's line is refreshed too; the call
                // recurses back through every earlier key.
                if (datas[0].Previo != null)
                {
                    datas[0].Previo.SliderKeyItemController.RefreshLineaIntermedia();
                }
            }
        }
        catch (Exception)
        {
            Debug.Log("");
        }        
    }
    

    public void OnpointerDown() {
        this.OnPointerDown?.Invoke(this);
    }

    public void OnValueChange(float value)
    {        
        if (Cargando)
        {            
            return;
        }        


        // Previous percentage, restored if a listener vetoes the move.
        float resp = datas[0].porcentaje;

        // Cargando stays set until the end, so resetting Slider.value below does not re-enter. The
        // first update carries the move as delta (0.25 to 0.40 gives 0.15) so KeyItemModificado
        // listeners see it; both branches then set delta back to 0.
        Cargando = true;
        // El valor de value es el en que se ha posicionado manualmente el boton
        UpdateData(value, value - datas[0].porcentaje);


        bool cancel = false;

        this.KeyItemModificado?.Invoke(this, ref cancel);
                        
        if (cancel)
        {
            UpdateData(resp, 0);

            Slider.value = resp;
            this.RefreshLineaIntermedia();
        }
        else
        { 
            UpdateData(value, 0);            
        }               
        Cargando = false;
    }

    public delegate void KeyItemModificadoDelegado(SliderKeyItemController item, ref bool cancel);
    public delegate void KeyItemModificadoDelegado1(SliderKeyItemController item);
    public event KeyItemModificadoDelegado KeyItemModificado;
    public event KeyItemModificadoDelegado1 KeyItemStartDrag;
    public event KeyItemModificadoDelegado1 KeyItemEndDrag;

    public event KeyItemModificadoDelegado1 OnPointerEnter;
    public event KeyItemModificadoDelegado1 OnPointerExit;
    public event KeyItemModificadoDelegado1 OnPointerClick;
    public event KeyItemModificadoDelegado1 OnPointerDown;
    public event KeyItemModificadoDelegado1 Eliminar;

    public bool Over;

    public bool Inicializado = false;

    public void UpdateData(float value, float delta)
    {
        HelperCache.CancelPorcentajeSegmentoSubkeyModificiadoEvent = true;

        // Every entry gets the same percentage and delta.
        for (int i = 0, c = datas.Count; i < c; i++)
        {
            datas[i].delta = delta;
            datas[i].porcentaje = value;
        }
        HelperCache.CancelPorcentajeSegmentoSubkeyModificiadoEvent = false;

    }

    public bool BotonDerecho_click = false;

    public void DragEnd() {
        this.KeyItemEndDrag?.Invoke(this);
    }

    public void StartDrag()


    {
        this.KeyItemStartDrag?.Invoke(this);
    }

    public void PointerEnter() {
        Over = true;

        this.OnPointerEnter?.Invoke(this);

    }

    public void PointerExit()
    {
        this.OnPointerExit?.Invoke(this);
        Over = false;
    }

    public void Eliminar_click() {
        this.Eliminar?.Invoke(this);
    }

    public void PointerClick()
    {
        // Over is set by PointerEnter and cleared by PointerExit only after its event has run.
        if (Over)
        {
            this.OnPointerClick?.Invoke(this);
        }
    }
}
