/*
 * Builds a multi-key slider from a list of SliderData values and relays its key events. Init sorts
 * the data and takes one pooled SliderKeyItemController per distinct value, stacking equal values
 * on one key with a count label. It also chains all entries through Next and Previo and shows one
 * franja per key. When a key is dragged with Left Control held, Refresh shifts every entry by the
 * drag delta, but only if none would leave 0..1, and the same delta goes to the child controller
 * Hijo. Franja colours switch between normal and control colour with the Control key, down the
 * Hijo chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SliderMultikeyController : MonoBehaviour
{
    public List<Sprite> Icons = new List<Sprite>();
    public List<FranjaItemController> FranjasControllers = new List<FranjaItemController>();
    public List<SliderKeyItemController> Sliders = new List<SliderKeyItemController>();
    public SliderMultikeyController Hijo;
    public SliderKeyItemController SliderKeyItem;
    public Transform Franjas;
    /// <summary>
    /// Pool of key items built from SliderKeyItem under this object; it is created in Start, or by
    /// Init if Init runs first.
    /// </summary>
    public List1_GameObjects_PollingPTW SlidersKeys;

    public List<SliderData> porcentajes;
    public bool OverKey;
    public bool ControlColor;
    private bool Dragging;
    private bool BotonDerecho_click;
    public delegate void KeyItemModificadoDelegado(SliderKeyItemController item, ref bool cancel);

    public event KeyItemModificadoDelegado KeyItemModificado;

    public delegate void KeyItemModificadoDelegado1(SliderKeyItemController item);

    public event KeyItemModificadoDelegado1 OnPointerEnter_InKey;
    public event KeyItemModificadoDelegado1 OnPointerExit_InKey;
    public event KeyItemModificadoDelegado1 OnPointerClick_InKey;
    public delegate void ReinitDelegado();

    public event ReinitDelegado ReinitBeforeEvent;
    public event ReinitDelegado ReinitAfterEvent;

    void Start()
    {
        if (SlidersKeys == null)
        {
            SlidersKeys = new List1_GameObjects_PollingPTW(SliderKeyItem.gameObject, gameObject.transform);
        }
    }

    public void Reinit()
    {
        // Sorting happens before ReinitBeforeEvent so listeners see the data in slider order; Init
        // sorts its own copy again.
        porcentajes.Sort();
        ReinitBeforeEvent?.Invoke();
        Init(porcentajes);
        ReinitAfterEvent?.Invoke();
    }

    public void Init(IEnumerable<SliderData> porcentajes1)
    {
        // A new list is kept, but the SliderData objects are the caller's, so the keys and links
        // written below land on them.
        porcentajes = porcentajes1.ToList();
        porcentajes.Sort();

        if (SlidersKeys == null)
        {
            Start();
        }

        // Pooled items are released and their data lists cleared before the rebuild, so the loop
        // below fills each key from scratch.
        SlidersKeys.ReleaseObjects(true);

        Sliders.Clear();

        var i = SlidersKeys.TolistAll<SliderKeyItemController>();

        var count = i.Count;
        for (int j = 0; j < count; j++)
        {
            i[j].datasClear();
        }


        // Old franjas are hidden; each key shows its franja again when it is reused below.
        count = FranjasControllers.Count;
        for (int j = 0; j < count; j++)
        {
            FranjasControllers[j].Hide();
        }

        FranjasControllers.Clear();

        // -1 lies below the 0..1 range that AddDelta keeps, so the first entry opens a new key.
        var ValorAtxt = -1f;
        var cantidad = 1;
        SliderKeyItemController SliderKeyItemController = null;
        count = porcentajes.Count;
        for (int j = 0; j < count; j++)
        {
            // This is an exact float comparison on the sorted list, so runs of equal values share
            // one key. For 0.2, 0.5, 0.5, 0.5 there are two keys: the first has an empty label and
            // the second is labelled 3.
            if (ValorAtxt != porcentajes[j].porcentaje)
            {
                SliderKeyItemController = SlidersKeys.DameObjetoLibre<SliderKeyItemController>();

                SliderKeyItemController.Anchors(SliderKeyItem.GetComponentInChildren<RectTransform>(true));

                SliderKeyItemController.value = porcentajes[j].porcentaje;
                // Icon and colour come from the first entry of each group; icon must index into
                // Icons.
                SliderKeyItemController.Icon.sprite = Icons[porcentajes[j].icon];
                SliderKeyItemController.Color = porcentajes[j].color;
                SliderKeyItemController.datasAdd(porcentajes[j]);

                // Pooled items keep their subscriptions when reused, so handlers attach once per
                // item, not once per Init.
                if (!SliderKeyItemController.Inicializado)
                {
                    SliderKeyItemController.KeyItemModificado += SliderKeyItem_KeyItemModificado;
                    SliderKeyItemController.Franja.transform.SetParent(Franjas);

                    SliderKeyItemController.KeyItemEndDrag += SliderKeyItem_KeyItemEndDrag;
                    SliderKeyItemController.KeyItemStartDrag += SliderKeyItem_KeyItemStartDrag;
                    SliderKeyItemController.OnPointerEnter += SliderKeyItem_OnPointerEnter_InKey;
                    SliderKeyItemController.OnPointerExit += SliderKeyItem_OnPointerExit_InKey;
                    SliderKeyItemController.OnPointerClick += SliderKeyItem_OnPointerClick;
                    SliderKeyItemController.OnPointerDown += SliderKeyItem_OnPointerDown;
                    SliderKeyItemController.Eliminar += SliderKeyItem_Eliminar;
                    SliderKeyItemController.Inicializado = true;
                }

                FranjasControllers.Add(SliderKeyItemController.Franja);
                SliderKeyItemController.Franja.Show();

                Sliders.Add(SliderKeyItemController);
                porcentajes[j].SliderKeyItemController = SliderKeyItemController;

                // Next and Previo link neighbours in sorted order across all entries, whether or
                // not they share a key.
                if (j + 1 < count)
                {
                    porcentajes[j].Next = porcentajes[j + 1];
                }
                else
                {
                    porcentajes[j].Next = null;
                }

                if (j > 0)
                {
                    porcentajes[j].Previo = porcentajes[j - 1];
                }
                else
                {
                    porcentajes[j].Previo = null;
                }

                ValorAtxt = porcentajes[j].porcentaje;

                cantidad = 1;
                SliderKeyItemController.Label.text = "";
            }
            else
            {
                cantidad++;
                SliderKeyItemController.Label.text = cantidad.ToString();
                porcentajes[j].SliderKeyItemController = SliderKeyItemController;
                if (j + 1 < count)
                {
                    porcentajes[j].Next = porcentajes[j + 1];
                }
                else
                {
                    porcentajes[j].Next = null;
                }

                if (j > 0)
                {
                    porcentajes[j].Previo = porcentajes[j - 1];
                }
                else
                {
                    porcentajes[j].Previo = null;
                }

                SliderKeyItemController.datasAdd(porcentajes[j]);
            }
        }

        Refresh();
    }

    /// <summary>
    /// Removal is reported as a right click through OnPointerClick_InKey.
    /// </summary>
    private void SliderKeyItem_Eliminar(SliderKeyItemController item)
    {
        item.BotonDerecho_click = true;
        OnPointerClick_InKey?.Invoke(item);
    }

    private void SliderKeyItem_OnPointerDown(SliderKeyItemController item)
    {
        // The press records whether the right button was down; SliderKeyItem_OnPointerClick copies
        // it onto the item so click listeners can tell right from left.
        BotonDerecho_click = InputPTW.GetMouseButton(MouseButtonPTW.Right);
    }

    public void SetFranjaSprite(SliderData data, Sprite sp)
    {
        var i = Sliders.Count;
        for (int j = 0; j < i; j++)
        {
            if (Sliders[j].datas.Contains(data))
            {
                Sliders[j].Franja.SetFranjaSprite(sp);
            }
        }
    }

    public void HideFranja(float porcentaje)
    {
        var i = Sliders.Count;
        for (int j = 0; j < i; j++)
        {
            // Matches a key by its first entry's value with exact float equality; every key in
            // Sliders got at least one entry in Init.
            if (Sliders[j].datas[0].porcentaje == porcentaje)
            {
                Sliders[j].Franja.Hide();
            }
        }
    }

    private void SliderKeyItem_KeyItemStartDrag(SliderKeyItemController item)
    {
        Dragging = true;
    }

    private void Update()
    {
        // While ControlColor is set, or the pointer is over a key with Left Control held, control
        // colour is reapplied every frame.
        if (ControlColor || (OverKey && UnityEngine.Input.GetKey(KeyCode.LeftControl)))
        {
            SetFranjasControlColor();
        }

        // Releasing Left Control restores normal colour here and down the Hijo chain.
        if (Input.GetKeyUp(KeyCode.LeftControl))
        {
            SetFranjasColorNormal();
        }
    }

    private void SliderKeyItem_OnPointerClick(SliderKeyItemController item)
    {
        item.BotonDerecho_click = BotonDerecho_click;
        OnPointerClick_InKey?.Invoke(item);
    }

    private void SliderKeyItem_OnPointerExit_InKey(SliderKeyItemController item)
    {
        OverKey = false;
        OnPointerExit_InKey?.Invoke(item);
        // During a drag the colours stay as they are until the drag ends.
        if (!Dragging)
        {
            SetFranjasColorNormal();
        }
    }

    public void SetFranjasColorNormal()
    {
        // Does nothing while Left Control is still held, so control colour stays until the key is
        // released.
        if (!UnityEngine.Input.GetKey(KeyCode.LeftControl))
        {
            var i = FranjasControllers.Count;
            for (int j = 0; j < i; j++)
            {
                FranjasControllers[j].SetNormalColor();
            }

            if (Hijo != null)
            {
                // Clearing the child's ControlColor stops its Update from reapplying control
                // colour.
                Hijo.ControlColor = false;
                Hijo.SetFranjasColorNormal();
            }
        }
    }

    public void SetFranjasControlColor()
    {
        // If the child is being dragged, this level and everything below it keep their colours.
        if (Hijo != null && Hijo.Dragging)
            return;
        var i = FranjasControllers.Count;
        for (int j = 0; j < i; j++)
        {
            FranjasControllers[j].SetControlColor();
        }

        if (Hijo != null)
        {
            Hijo.SetFranjasControlColor();
        }
    }

    private void SliderKeyItem_OnPointerEnter_InKey(SliderKeyItemController item)
    {
        OnPointerEnter_InKey?.Invoke(item);
        OverKey = true;
        if (UnityEngine.Input.GetKey(KeyCode.LeftControl))
        {
            if ((Hijo == null) || ((Hijo != null) && (!Hijo.Dragging)))
            {
                SetFranjasControlColor();
            }
        }
    }

    private void SliderKeyItem_KeyItemEndDrag(SliderKeyItemController item)
    {
        Dragging = false;
        SetFranjasColorNormal();
        // Rebuilding after the drag regroups keys, so a key dropped on another key's value merges
        // with it.
        Reinit();
    }

    private void SliderKeyItem_KeyItemModificado(SliderKeyItemController item, ref bool Cancel)
    {
        // Cancel is true when the shift would push some entry outside 0..1; then neither the child
        // nor the KeyItemModificado listeners are told.
        Cancel = !Refresh(item.datas[0].delta);
        if (!Cancel)
        {
            if (Hijo != null)
            {
                if (UnityEngine.Input.GetKey(KeyCode.LeftControl))
                {
                    Hijo.SetFranjasControlColor();
                    // ControlColor makes the child's Update keep control colour until
                    // SetFranjasColorNormal clears it.
                    Hijo.ControlColor = true;
                }

                // The child gets the same delta; its Refresh shifts its entries only if Left
                // Control is held and all of them stay inside 0..1.
                Hijo.Refresh(item.datas[0].delta);
            }

            KeyItemModificado?.Invoke(item, ref Cancel);
        }
    }

    private void OnRectTransformDimensionsChange()
    {
        Refresh();
    }

    public void Refresh()
    {
        Refresh(0);
    }

    public bool Refresh(float delta)
    {
        var found = true;
        // Validation pass: without Left Control, found stays true and nothing is shifted. Example:
        // delta 0.1 with an entry at 0.95 whose own delta is 0 gives 1.05, so found is false and
        // no entry moves.
        if (UnityEngine.Input.GetKey(KeyCode.LeftControl))
        {
            var count = porcentajes.Count;
            for (int i = 0; i < count; i++)
            {
                // The dragged key's entries already hold their own delta, so only the rest is added.
                var p = porcentajes[i].porcentaje + delta - porcentajes[i].delta;
                if (p > 1 || p < 0)
                {
                    found = false;
                }
            }
        }

        {
            var count = porcentajes.Count;
            for (int i = 0; i < count; i++)
            {
                // All entries shift together or none do; AddDelta also clamps to 0..1.
                if (found == true && UnityEngine.Input.GetKey(KeyCode.LeftControl))
                {
                    porcentajes[i].AddDelta(delta - porcentajes[i].delta);
                }

                // This runs once per entry, so a key holding several entries is refreshed once for
                // each.
                porcentajes[i].SliderKeyItemController.RefreshLineaIntermedia();
            }
        }

        // False tells SliderKeyItem_KeyItemModificado to cancel the drag step.
        return found;
    }
}

/// <summary>
/// One value on the slider: porcentaje orders it, icon and color style its key, and Init fills in
/// its key and its neighbour links.
/// </summary>
[Serializable]
public class SliderData : IComparable<SliderData>
{
    private float _porcentaje;
    private int _icon;

    public virtual float porcentaje
    {
        get { return _porcentaje; }
        set { _porcentaje = value; }
    }

    public virtual int icon
    {
        get { return _icon; }
    }

    public Color color = new UnityEngine.Color(1, 1, 1, 1);

    internal SliderKeyItemController SliderKeyItemController;

    internal SliderData Next;
    internal SliderData Previo;
    public float delta;

    public int CompareTo(SliderData obj)
    {
        // Ascending by porcentaje; equal values compare as 0, so List.Sort may put them in any
        // order.
        if (obj.porcentaje < porcentaje)
            return 1;
        if (obj.porcentaje > porcentaje)
            return -1;
        return 0;
    }

    public void AddDelta(float delta)
    {
        // The value is clamped to 0..1, so 0.95 plus 0.1 becomes 1, and the key, if any, is moved
        // to the new value.
        porcentaje = porcentaje + delta;
        if (porcentaje > 1)
        {
            porcentaje = 1;
        }

        if (porcentaje < 0)
        {
            porcentaje = 0;
        }

        if (SliderKeyItemController != null)
        {
            SliderKeyItemController.value = porcentaje;
        }
    }
}
