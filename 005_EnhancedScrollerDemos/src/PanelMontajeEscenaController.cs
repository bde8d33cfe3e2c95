/*
 * Draws a timeline of scene-montage keys, with one pooled SliderDobleMontajeEscenaController per
 * key of the active MontajeEscena. Each slider spans from its key's start to the next key's start,
 * or to 1 for the last key. Init rebuilds the sliders only when the montage is dirty or a rebuild
 * is forced, and at most once per frame unless forced. Refresh chains Init, the active-key update
 * and the resize of every slider, and every key addition or removal goes through the montage and
 * then Refresh. The Cursor slider holds the play position as a 0–1 fraction; moving it raises
 * CursorCambiado unless a presentation is playing.
 */
using PorralCore;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class PanelMontajeEscenaController : MonoBehaviour
{
    public RectTransform PanelMask;

    public List<SliderDobleMontajeEscenaController> SlidersDobleMontajeEscena = new List<SliderDobleMontajeEscenaController>();

    /// <summary>
    /// Slider of the key found active by the last UpdateKeyActiva; its FadeColor is copied onto
    /// newly added keys.
    /// </summary>
    public SliderDobleMontajeEscenaController KeyActiva;

    public MontajeEscena SixMontajeActivo;

    /// <summary>
    /// Pool of slider objects cloned from SliderDobleMontajeEscenaITEM under KeysPanel. It is
    /// created by the first Init call that gets past the dirty checks.
    /// </summary>
    public List1_GameObjects_PollingPTW Keys;

    public SliderDobleMontajeEscenaController SliderDobleMontajeEscenaITEM;
    public Transform KeysPanel;

    public RectTransform ScrollContent;
    public float zoom = 1;

    /// <summary>
    /// A value of -1 means the width has not been measured yet, and UpdateSizeZoom measures it
    /// then.
    /// </summary>
    public float widthTotal = -1;

    /// <summary>
    /// Frame count of the last full rebuild, which lets Init rebuild at most once per frame unless
    /// forced.
    /// </summary>
    public int ActualFrame;
    public Slider Cursor;

    public RectTransform Rect;

    public Text CamaraText;
    public TextMeshProUGUI TimeText;

    public delegate void ValorFloat(float _CursorValor, float _CursorValorSobreelMontaje);
    public event ValorFloat CursorCambiado;

    public void Cursor_Drag()
    {
        UpdatePanel(true);
    }
    private void UpdatePanel(bool raiseEvent)
    {
        if (raiseEvent && !helperPTW.IsPlayingPresentacion)
        {

            // Both event arguments receive the same cursor value here.
            CursorCambiado?.Invoke(Cursor.value, Cursor.value);
        }
        UpdateKeyActiva();
    }
    /// <summary>
    /// Base para añadir Keys de cualquier clase
    /// </summary>
    /// <param name="AssetID"></param>
    public void AddKey(long AssetID)
    {
        // helperPTW.Porcentaje is passed for both position arguments of the new key.
        KeyMontaje KeyActiva = new KeyMontaje(SixMontajeActivo);
        KeyActiva.Init(SixMontajeActivo, helperPTW.Porcentaje, helperPTW.Porcentaje, AssetID);
        AddKey(AssetID, KeyActiva);
    }
    public void AddKey(long PathID_Camara, KeyMontaje key)
    {
        // The new key takes the fade colour of the currently active key, when there is one.
        if (KeyActiva != null)
        {
            key.FadeColor = KeyActiva.KeyMontaje.FadeColor;
        }
        SixMontajeActivo.AddKey(key);
        Refresh();
    }

    public void ClearMontaje()
    {
        SixMontajeActivo.ClearMontaje();
    }

    private void Awake()
    {
        Rect = GetComponent<RectTransform>();
        UpdateWidthTotal();
    }
    /// <summary>
    /// Measures the full width from PanelMask when it is set, otherwise from this panel's own
    /// sizeDelta.x.
    /// </summary>
    public void UpdateWidthTotal()
    {
        if (PanelMask != null)
        {
            widthTotal = PanelMask.rect.width;
        }
        else
        {
            widthTotal = Rect.sizeDelta.x;
        }
    }
    public void UpdateSizeZoom(float ZoomConMultiplicadorZoom)
    {
        // With a mask, the width is measured again on every zoom. Without a mask it is measured
        // only once, because reading sizeDelta after it has been scaled would compound the zoom.
        // Example: a mask width of 400 and a zoom of 2.5 give a panel 1000 wide.
        if (PanelMask != null || widthTotal < 0)
        {
            UpdateWidthTotal();
        }
        Rect.sizeDelta = new Vector2(widthTotal * ZoomConMultiplicadorZoom, Rect.sizeDelta.y);
        Refresh(true);
    }
    /// <summary>
    /// Base para Eliminar Keys de cualquier clase
    /// </summary>
    /// <param name="keyMontaje"></param>
    internal void EliminarKey(KeyMontaje keyMontaje)
    {
        if (keyMontaje != null)
        {
            SixMontajeActivo.DelKey(keyMontaje);
            helperPTW.Refresh();
            Refresh();
        }
    }
    internal void EliminarKeyySiguientes(KeyMontaje Key)
    {
        // Deletes the given key and every key after it, walking down from the last index so lower
        // indices stay valid. Example: with 5 keys and an index of 2, keys 4, 3 and 2 are removed.
        // An unknown key (index -1) deletes nothing, but the panels are still refreshed.
        int index = SixMontajeActivo.DameIndex(Key);
        if (index != -1)
        {
            for (int i = SixMontajeActivo.KeysCount - 1; i >= index; i--)
            {
                SixMontajeActivo.DelKey(SixMontajeActivo.DameKey(i));
            }
        }
        helperPTW.Refresh();
        Refresh();
    }
    /// <summary>
    /// A null montage is ignored, and a second unforced call in the same frame only resizes the
    /// sliders. The montage is stored before the dirty check, so a clean montage still becomes the
    /// active one, just without a rebuild. Otherwise the dirty flag is cleared, the template item
    /// is hidden, and the pool is created or has all its objects released. One slider is then set
    /// up per key.
    /// </summary>
    internal void Init(MontajeEscena SixMontajeactivo, bool obligar = false)
    {
        if (SixMontajeactivo == null)
        {
            return;
        }
        if (ActualFrame == Time.frameCount && !obligar)
        {
            UpdateSizes();
            return;
        }
        SixMontajeActivo = SixMontajeactivo;
        if (!SixMontajeActivo.dirty && !obligar)
        {
            return;
        }
        SixMontajeActivo.ClearDirty();
        ActualFrame = Time.frameCount;
        SliderDobleMontajeEscenaITEM.gameObject.SetActive(false);
        if (Keys == null)
        {
            Keys = new List1_GameObjects_PollingPTW(SliderDobleMontajeEscenaITEM.gameObject, KeysPanel);
        }
        else
        {
            Keys.ReleaseObjects(true);
            SlidersDobleMontajeEscena.Clear();
        }


        SixMontajeActivo = SixMontajeactivo;
        for (int i = 0; i < SixMontajeActivo.KeysCount; i++)
        {
            SliderDobleMontajeEscenaController item = Keys.DameObjeto(i, true).GetComponent<SliderDobleMontajeEscenaController>();
            item.gameObject.ZOrder(-1);
            // The delete button shows only in ModoRealizador and when more than one key exists, so
            // the last remaining key cannot be removed from the timeline.
            item.VerEliminarKey(helperPTW.ModoRealizador && SixMontajeActivo.KeysCount>1? true:false);
            // Each pooled item copies the template's anchored position and size, and its scale is
            // reset to one.
            item.GetComponent<RectTransform>().anchoredPosition = SliderDobleMontajeEscenaITEM.GetComponent<RectTransform>().anchoredPosition;
            item.GetComponent<RectTransform>().sizeDelta = SliderDobleMontajeEscenaITEM.GetComponent<RectTransform>().sizeDelta;
            item.GetComponent<RectTransform>().localScale = Vector3.one;
            SlidersDobleMontajeEscena.Add(item);
            // Example: key starts of 0, 0.4 and 0.7 give spans of 0–0.4, 0.4–0.7 and 0.7–1. The
            // next key is passed along so the slider can move that key's start.
            float final = 1;
            KeyMontaje KeyMontaje1;
            if (i < SixMontajeActivo.KeysCount - 1)
            {
                final = SixMontajeActivo.DameKey(i + 1).inicio;
                KeyMontaje1 = SixMontajeActivo.DameKey(i + 1);
            }
            else
            {
                final = 1;
                KeyMontaje1 = null;
            }
            KeyMontaje KeyMontaje = SixMontajeActivo.DameKey(i);
            item.Init(KeyMontaje.inicio, final, KeyMontaje.NombreCamara(), KeyMontaje, KeyMontaje1, KeysPanel.GetComponent<RectTransform>());
            item.PanelMontajeEscenaController = this;
        }
    }

    public void UpdateKeysSpeed()
    {
        // Relies on SlidersDobleMontajeEscena holding one entry per montage key, as Init leaves
        // it.
        for (int i = SixMontajeActivo.KeysCount, j = 0; j < i; j++)
        {
            SlidersDobleMontajeEscena[j].UpdateAnimationSpeed();
        }
    }


    /// <summary>
    /// Returns at once unless helperPTW.EditandoSix is set. Otherwise it recolours every slider,
    /// takes the last active one as KeyActiva and copies its caption to CamaraText. The time label
    /// shows the cursor fraction times the montage duration; for example, 0.25 of 120 gives the
    /// time for 30.
    /// </summary>
    public void UpdateKeyActiva()
    {
        if (!helperPTW.EditandoSix)
        {
            return;
        }
        for (int i = SixMontajeActivo.KeysCount, j = 0; j < i; j++)
        {
            SlidersDobleMontajeEscena[j].UpdateColorActiva();
            if (SlidersDobleMontajeEscena[j].EsActiva())
            {
                KeyActiva = SlidersDobleMontajeEscena[j];
                CamaraText.text = this.KeyActiva.Caption.text;
            }


        }
        TimeText.text = (Cursor.value * SixMontajeActivo.Duracion).ToTimeString();

    }

    /// <summary>
    /// A forced refresh rebuilds the sliders even when the montage is clean or was already built
    /// this frame.
    /// </summary>
    internal void Refresh(bool obligar)
    {
        Init(SixMontajeActivo, obligar);
        UpdatePanel(false);
        UpdateSizes();
    }

    internal void Refresh()
    {
        Refresh(false);
    }
    /// <summary>
    /// Recalcula los montajes para los objetos QBrik involucrados en todas las Keys a partir del Objeto Key Activa
    /// </summary>
    internal void ClearMontajeFromKeyActiva()
    {
        // Without an active key, the montage is left unchanged.
        if (KeyActiva != null)
        {
            SixMontajeActivo.ClearMontajeFrom(KeyActiva.KeyMontaje);
        }
    }
    /// <summary>
    /// Base para cuando se muestra el Panel de cualquier clase
    /// </summary>
    internal void Show()
    {
        gameObject.SetActive(true);
        Rect = GetComponent<RectTransform>();
    }
    /// <summary>
    /// Base para cuando se oculta el Panel de cualquier clase
    /// </summary>
    internal void Hide()
    {
        gameObject.SetActive(false);

    }

    public void UpdateSizes()
    {
        for (int i = 0; i < SlidersDobleMontajeEscena.Count; i++)
        {
            SlidersDobleMontajeEscena[i].UpdateSize();
        }
    }
    private void OnRectTransformDimensionsChange()
    {

        Vector2 sizeDelta = Rect.sizeDelta;
        DebugPTW.Log("Size Cambiado");

    }
    /// <summary>
    /// Sets the scroll content width while anchorMax is temporarily (1,1), then restores the
    /// anchors. The content is looked up once, from the first ScrollRect under this panel. A value
    /// of 0 also scrolls the content back to x = 0 and zeroes its width. The method ends with a
    /// forced refresh.
    /// </summary>
    internal void Zoom(float value)
    {
        if (ScrollContent == null)
        {
            ScrollContent = GetComponentInChildren<ScrollRect>().content;
        }
        Vector2 anchorMax = ScrollContent.anchorMax;
        ScrollContent.anchorMax = Vector2.one;
        ScrollContent.sizeDelta = new Vector2(value, ScrollContent.sizeDelta.y);
        ScrollContent.anchorMax = anchorMax;
        if(value == 0)
        {
            ScrollContent.anchoredPosition = new Vector2(0, ScrollContent.anchoredPosition.y);
            ScrollContent.sizeDelta = new Vector2(0, ScrollContent.sizeDelta.y);
        }
        Refresh(true);
    }

    /// <summary>
    /// Moves the cursor and updates the active key. The event is raised only when requested and no
    /// presentation is playing.
    /// </summary>
    internal void SetCursorValue(float porcentaje, bool raiseEventCambiadoCursor)
    {
        Cursor.value = porcentaje;
        UpdatePanel(raiseEventCambiadoCursor);
    }

    internal void UpdateCursor(float porcentaje)
    {
        SetCursorValue(porcentaje, true);
    }
}
