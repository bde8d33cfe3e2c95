/*
 * Edits a color gradient held in a ColorRangePTW. ToForm sorts its keys, samples it into a 1001 by
 * 1 texture shown on RangoColoresGO, and creates or refreshes one ColorRangePicker_Item per key.
 * CrearZonas and ActualizarZonas mirror the range's zones into the Zonas panel. Picking a key
 * opens the shared ColorPicker, whose changes come back through UpdateColor. When a host has not
 * handled a specific event, the general ValoresModificados is raised with a text describing what
 * changed.
 */
using GPUInstancer;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ColorRangePicker : MonoBehaviour
{
    public delegate void ValoresModificadosDelegado(string QueseHamodificado);
    public event ValoresModificadosDelegado ValoresModificados;
    /// <summary>
    /// Handlers receive a position from 0 to 1 along the range and return tooltip text through the
    /// out parameter; an empty string means no tooltip is shown.
    /// </summary>
    public delegate void SobreelPorcentajeDelegado(float porcentaje, out string ToolTipText);
    public event SobreelPorcentajeDelegado CursorDrag;
    public event SobreelPorcentajeDelegado MouseOverColorRange;
    public delegate void ColorSeleccionadoDelegado(RangeColorItem RCI);
    public event ColorSeleccionadoDelegado ColorKeyMoviendose;
    public event ColorSeleccionadoDelegado ColorSeleccionado;
    public event ColorSeleccionadoDelegado ColorKeyModificandoColor;

    public Image ColorResult;
    public Slider Cursor;
    public Button BotonExpandir;
    public bool Maximizado;

    public delegate void ExpandirDelegado(out bool Expandido);
    public event ExpandirDelegado ExpandirClick;
    public ToolTipBlack ToolTip;


    private Canvas PadreCanvas;

    public ColorRangePicker_Item ColorItem;

    public ColorPicker ColorPicker;
    public GameObject RangoColoresGO;
    public ColorRangePicker_Item ItemSeleccionado;

    public PanelZonasColorRangePicker Zonas;

    public Text Caption;

    public bool ZonasEditables
    {
        get { return _zonaseditables; }
        set { _zonaseditables = value; }
    }
    [SerializeField]
    private bool _zonaseditables=true;

    private bool MoviendoSlider;
    private Texture2D _texturaRango;
    private Sprite _spriteRango;

    /// <summary>
    /// Re-entry guard for ToForm: it is set while ToForm runs, so any nested call made in that time
    /// returns at once.
    /// </summary>
    public bool Cancelar;
    [SerializeField]
    private ColorRangePTW _RangeColors;

    /// <summary>
    /// Assigning a different range moves the RangeModificado subscription from the old range to the
    /// new one and rebuilds sliders and zones. Assigning the same range only redraws and refreshes
    /// the existing key items.
    /// </summary>
    public ColorRangePTW RangeColors
    {
        get { return _RangeColors; }
        set
        {
            if (_RangeColors != value)
            {
                if (_RangeColors != null)
                    _RangeColors.RangeModificado -= _RangeColors_RangeModificado;
                _RangeColors = value;
                _RangeColors.RangeModificado += _RangeColors_RangeModificado;
                Recargar();
            }
            else
                ToForm(false);
        }
    }

    [HideInInspector]
    public GameObject Padre;
    private bool CancelCrearRangoColores;
    private Transform PadreActual;

    public List<ColorRangePicker_Item> ColorsItems = new List<ColorRangePicker_Item>();
    private bool Expandiendo;

    public void Expladir_Click()
    {
        // Expandiendo blocks a second ExpandirClick while a handler is still running; the
        // handler's out value lands in Maximizado, which Minimizar checks.
        if (!Expandiendo)
            if (ExpandirClick != null)
            {
                Expandiendo = true;
                ExpandirClick(out Maximizado);
                Expandiendo = false;
            }
    }

    internal void ColorKeyPointerDown(RangeColorItem RCI)
    {
        if (ColorSeleccionado != null)
            ColorSeleccionado(RCI);
    }

    /// <summary>
    /// Updates the preview color. With a CursorDrag handler it shows the tooltip text the handler
    /// returns; with none, it reports "CursorDrag" through ValoresModificados.
    /// </summary>
    public void Cursor_Drag()
    {
        UpdateCursor();
        string tt = "";
        if (CursorDrag != null)
        {
            CursorDrag(Cursor.value, out tt);
            if (tt != "")
            {
                ToolTip.Show(tt);
            }
        }
        else
        {
            if (ValoresModificados != null)
                ValoresModificados("CursorDrag");
        }
    }

    public void UpdateCursor()
    {
        ColorResult.color = RangeColors.Evaluate(Cursor.value);
    }

    private void _RangeColors_RangeModificado()
    {
        Refresh(false, false);       
    }

    public void Refresh(bool CrearZonas)
    {
        Refresh(true, CrearZonas);
    }

    /// <summary>
    /// CrearSliders destroys and re-instantiates every key item instead of refreshing it, and
    /// crearZonas clears and re-adds the zone items instead of updating them in place.
    /// </summary>
    public void Refresh(bool CrearSliders, bool crearZonas)
    {
        ToForm(CrearSliders);

        if (crearZonas)
        {
            CrearZonas();
        }
        else
            ActualizarZonas();
    }

    public void ActualizarZonas()
    {
        for (int i = 0, Max = _RangeColors.Zonas.Count; i < Max; i++)
        {
            // The upper bound passed for zone i is the next zone's hasta, or 1 for the last zone.
            // With zones ending at 0.3 and 0.7, zone 0 gets 0.7 and zone 1 gets 1.
            float hasta2 = ((i + 1) < Max) ? _RangeColors.Zonas[i + 1].hasta : 1;
            Zonas.UpdateZonaFrom(i, _RangeColors.Zonas[i], hasta2);
            Zonas.ZonaSliderItem.Editable = _zonaseditables;
        }
    }

    internal void ExpandirA(Transform contenedorPadre)
    {
        PadreActual = gameObject.transform.parent;
        this.gameObject.transform.SetParent(contenedorPadre);
    }

    internal void Minimizar()
    {
        if (Maximizado)
        {
            this.gameObject.transform.SetParent(PadreActual);
            Maximizado = false;
        }
    }

    private void OnRectTransformDimensionsChange()
    {
        Refresh(false, false);
    }
    /// <summary>
    /// Anchors the picker to its new parent's top edge across the full width with zero offsets,
    /// then redraws without rebuilding sliders.
    /// </summary>
    private void OnTransformParentChanged()
    {
        GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
        GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
        GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        Refresh(false, false);
    }

    public void CrearZonas()
    {
        Zonas.ClearZonas();
        for (int i = 0, Max = _RangeColors.Zonas.Count; i < Max; i++)
        {
            var zona = _RangeColors.Zonas[i];
            float hasta2 = ((i + 1) < Max) ? _RangeColors.Zonas[i + 1].hasta : 1;
            Zonas.AddZona(zona.Nombre, zona.desde, zona.hasta, hasta2, zona.ColorenElControl, zona.ToolTipText);
            Zonas.ZonaSliderItem.Editable = _zonaseditables;
        }
    }

    public void Recargar()
    {
        Refresh(true, true);
    }
    /// <summary>
    /// Needs ItemSeleccionado, which Seleccionado sets when a key is clicked. The picker's color
    /// goes into that item, then to ColorKeyModificandoColor or, without a handler, to
    /// ValoresModificados with the key's position.
    /// </summary>
    public void UpdateColor()
    {
        ItemSeleccionado.Color = ColorPicker.Color;
        if (ColorKeyModificandoColor != null)
            ColorKeyModificandoColor(ItemSeleccionado.RCI);
        else
        {
            if (ValoresModificados != null)
                ValoresModificados("UpdateColor Key:" + ItemSeleccionado.RCI.porcentaje.ToString());
        }
        ToForm(false);
    }

    public void Update()
    {
        BotonExpandir.gameObject.SetActive(ExpandirClick != null);

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ColorPicker.gameObject.activeInHierarchy)
                ColorPicker.gameObject.SetActive(false);
        }

        Vector2 DondeMouse = Vector2.zero;
        // Hover feedback runs only while a MouseOverColorRange handler exists and the mouse is
        // inside the range. Otherwise the tooltip is hidden only when the left button is released,
        // so one shown while dragging the cursor stays up until then.
        if (MouseOverColorRange != null && GetLocalMouse(this.RangoColoresGO, out DondeMouse))
        {
            // ToForm sets this rect's pivot to zero, so local x runs from 0 at the left edge. Over
            // a 400 wide rect, mouse x 100 gives 0.25.
            var RT = (RectTransform)RangoColoresGO.transform;
            float porcentaje = DondeMouse.x / RT.rect.width;

            string tt = "";
            MouseOverColorRange(porcentaje, out tt);
            if (tt != "")
            {
                ToolTip.Show(tt);
            }
            else
                ToolTip.Hide();
        }
        else
            if (Input.GetMouseButtonUp(0))
            ToolTip.Hide();
    }

    public void ColorCambiado_OK()
    {
        UpdateColor();
        ColorPicker.gameObject.SetActive(false);
    }

    private void ColorPicker_CambiandoColor()
    {
        UpdateColor();
    }

    /// <summary>
    /// Removes the key at the item's slider value from the range and drops the item from the list,
    /// then redraws while keeping the remaining items.
    /// </summary>
    internal void eliminar(ColorRangePicker_Item colorRangePicker_Item)
    {
        RangeColors.RemoveColor(colorRangePicker_Item.Slider.value);
        ColorsItems.Remove(colorRangePicker_Item);
        ToForm(false);
    }

    /// <summary>
    /// Moves the picker under its enclosing Canvas, which is found once and then cached, and makes
    /// it the last sibling so it draws above the rest. It is then placed at the key handle's
    /// position.
    /// </summary>
    internal void Seleccionado(ColorRangePicker_Item colorRangePicker_Item)
    {
        ItemSeleccionado = colorRangePicker_Item;
        ColorPicker.gameObject.SetActive(true);
        ColorPicker.Color = colorRangePicker_Item.Color;
        if (PadreCanvas == null)
            PadreCanvas = (ColorPicker.transform).GetComponentInParent<Canvas>();
        ColorPicker.transform.SetParent(PadreCanvas.transform);
        ColorPicker.transform.SetAsLastSibling();
        var RT = (ColorPicker.transform).GetComponent<RectTransform>();
        RT.anchoredPosition = ItemSeleccionado.Slider.handleRect.position;
        // Keeps half the picker's width plus a 10 unit margin inside both screen edges. With a 300
        // wide picker, a handle at x 50 moves it to 160; on a 1920 wide screen, a handle at 1850
        // moves it to 1760.
        if (RT.anchoredPosition.x < RT.rect.width * 0.5f + 10)
        {
            RT.anchoredPosition = new Vector2(RT.rect.width * 0.5f + 10, RT.anchoredPosition.y);
        }

        if (RT.anchoredPosition.x + RT.rect.width * 0.5f + 10 > Screen.width)
        {
            RT.anchoredPosition = new Vector2(Screen.width - (RT.rect.width * 0.5f + 10), RT.anchoredPosition.y);
        }

        if (ColorSeleccionado != null)
            ColorSeleccionado(colorRangePicker_Item.RCI);
    }

    /// <summary>
    /// Sorts the range, then redraws the gradient texture when RangoColoresGO is set. Key items are
    /// either recreated (CrearSliders) or re-read from their keys.
    /// </summary>
    public void ToForm(bool CrearSliders)
    {
        if (Cancelar) return;
        try
        {
            Cancelar = true;
            RangeColors.Sort();
            if (CancelCrearRangoColores)
                return;

            CancelCrearRangoColores = true;
            Caption.text = RangeColors.Nombre;
            if (CrearSliders)
            {
                for (int ii = 0, MaxColorsItems = ColorsItems.Count; ii < MaxColorsItems; ii++)
                {
                    DestroyImmediate(ColorsItems[ii].gameObject);
                }
                ColorsItems.Clear();
            }
            // With 1001 pixels and Unidad = 1/1000, pixel x shows position x/1000, so both ends 0
            // and 1 are sampled; pixel 250 shows the color at 0.25.
            int BasespreferredWidth = 1001;
            float Unidad = 1f / (BasespreferredWidth - 1);
            if (RangoColoresGO != null)
            {
                // The previous sprite and texture are destroyed before new ones are made, so a
                // redraw does not leave the old pair allocated; OnDestroy frees the last pair.
                if (_spriteRango != null) Destroy(_spriteRango);
                if (_texturaRango != null) Destroy(_texturaRango);
                Texture2D testTexture = new Texture2D(BasespreferredWidth, 1);
                _texturaRango = testTexture;
                int i = 0;
                for (int x = 0; x < BasespreferredWidth; x++)
                {
                    float porcentaje = x * Unidad;
                    Color Col = RangeColors.Evaluate(porcentaje);

                    testTexture.SetPixel(x, 0, Col);                    
                }
                testTexture.Apply();
                RangoColoresGO.GetComponent<RectTransform>().pivot = Vector2.zero;
                RangoColoresGO.GetComponent<Image>().sprite = _spriteRango = Sprite.Create(testTexture, new Rect(0.5f, 0.0f, BasespreferredWidth-1, 1), new Vector2(0.5f, 0.5f));

                if (CrearSliders)
                    for (int ii = 0, Max = RangeColors.Count; ii < Max; ii++)
                    {
                        var x = RangeColors[ii];
                        // The list was emptied above, so i always equals ColorsItems.Count here.
                        // Every key therefore gets a newly instantiated item under Padre, which
                        // must be set.
                        if (i <= ColorsItems.Count)
                        {
                            ColorRangePicker_Item CRPI_Nuevo = Instantiate(ColorItem.gameObject, this.Padre.transform).GetComponentInChildren<ColorRangePicker_Item>();
                            CRPI_Nuevo.Init(x);
                            ColorsItems.Add(CRPI_Nuevo);
                        }
                        else
                        {
                            ColorsItems[i].Init(x);
                        }
                        i++;
                    }
                else
                {
                    // While a key slider is being dragged (Slider_drag), existing items are not
                    // re-read from their keys, so the dragged item is not overwritten mid-drag.
                    if (!MoviendoSlider)
                    {
                        for (int ii = 0, MaxColorsItems = ColorsItems.Count; ii < MaxColorsItems; ii++)
                        {
                            ColorsItems[ii].FromRCI();
                        }
                    }
                }
            }
            CancelCrearRangoColores = false;
            Cancelar = false;
        }
        catch (Exception e)
        {
            // On any exception both guards are cleared so later calls can redraw again; the
            // exception itself is dropped.
            Cancelar = false;
            CancelCrearRangoColores = false;
        }
    }
    private void OnDestroy()
    {
        if (_spriteRango != null) Destroy(_spriteRango);
        if (_texturaRango != null) Destroy(_texturaRango);
    }
    private void Awake()
    {
        ColorItem.Hide();
        Zonas.ZonaModificada += Zonas_ZonaModificada;
        ColorPicker.CambiandoColor += ColorPicker_CambiandoColor;

    }

    private void Zonas_ZonaModificada(string Nombre, float nuevovalor)
    {
        RangeColors.ModificarZona(Nombre, nuevovalor);
        if (ValoresModificados != null)
            ValoresModificados("Zona:"+Nombre+":"+ nuevovalor.ToString());
    }

    public void Start()
    {
        
    }
    /// <summary>
    /// MoviendoSlider is true only during this ToForm call, so the redraw updates the texture but
    /// leaves the items' positions alone.
    /// </summary>
    public void Slider_drag(RangeColorItem RCI)
    {
        MoviendoSlider = true;
        ToForm(false);

        if (ColorKeyMoviendose != null)
            ColorKeyMoviendose(RCI);
        else
        {
            if (ValoresModificados != null)
                ValoresModificados("ColorKey Drag:" + RCI.porcentaje.ToString());
        }
        MoviendoSlider = false;
    }


    /// <summary>
    /// Treats the screen mouse position as a point and converts it into the rect's local space. The
    /// result is clamped to the rect, while the return value says whether the unclamped point was
    /// inside.
    /// </summary>
    static bool GetLocalMouse(GameObject go,out Vector2 result)
    {
        var RT = (RectTransform)go.transform;
        Vector3 lp = RT.InverseTransformPoint(Input.mousePosition);

        result.x = Mathf.Clamp(lp.x, RT.rect.min.x, RT.rect.max.x);
        result.y = Mathf.Clamp(lp.y, RT.rect.min.y, RT.rect.max.y);

        return RT.rect.Contains(lp);
    }
    public void AddColor()
    {        
        Vector2 DondeMouse = Vector2.zero;
        if (GetLocalMouse(this.RangoColoresGO,out DondeMouse))
        {
            var RT = (RectTransform)RangoColoresGO.transform;
            // The key is added at the mouse's fraction of the width, then every item is recreated
            // to include it.
            float porcentaje = DondeMouse.x / RT.rect.width;
            RangeColors.AddColor(porcentaje);
            ToForm(true);
        }
    }

    public void SetCaption(string Caption)
    {
        this.Caption.text = Caption;
    }
}
