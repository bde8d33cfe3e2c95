/*
 * One timeline segment for a montage key. Two sliders mark this key's start and the next key's
 * start, and the Segmento bar between them is sized and placed from their values and the width of
 * KeysPanel. Init must run first, because UpdateSize returns early while KeysPanel is unset.
 * Dragging the start handle edits this key's start, and dragging the end handle edits the next
 * key's start; both then ask the owning panel to refresh.
 */
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

public class SliderDobleMontajeEscenaController : MonoBehaviour
{

    public Color ColorActiva;
    public Color ColorActivaDisabled;

    public PTWTweenGUI_Color PTWTweenGUI_Color;
    public Button EliminarKey;

    public Color ColorNormal;
    public Color ColorNormalDisabled;

    public Slider Inicio;

    public Slider Final;

    public RectTransform Segmento;

    public Text Caption;

    public GameObject LabelSpeed;

    public Text LabelSpeedText;

    private KeyMontaje _KeyMontaje;
    public KeyMontaje KeyMontaje1;

    /// <summary>
    /// Handle transforms are cached in Awake. Init calls Awake itself while they are still null,
    /// which covers use before Unity has awakened this object.
    /// </summary>
    private RectTransform Inicio_Handle;
    private RectTransform Final_Handle;
    bool Arrastrando = false;

    private RectTransform KeysPanel;

    [UnityEngine.SerializeField]
    internal PanelMontajeEscenaController PanelMontajeEscenaController;

    /// <summary>
    /// Assigning the key also refreshes the speed label, which reads the key.
    /// </summary>
    public KeyMontaje KeyMontaje { get => _KeyMontaje; set { _KeyMontaje = value; UpdateAnimationSpeed(); } }

    public void Eliminar_Click()
    {
        PanelMontajeEscenaController.EliminarKey(this.KeyMontaje);
    }
    public void VerEliminarKey(bool value)
    {
        EliminarKey.gameObject.SetActive(value);
    }

    public void Awake()
    {
        Inicio_Handle = Inicio.targetGraphic.GetComponent<RectTransform>();
        Final_Handle = Final.targetGraphic.GetComponent<RectTransform>();
    }

    public void UpdateAnimationSpeed()
    {
        // The speed label is shown only for a speed other than 1.
        if (_KeyMontaje.AnimationSpeed != 1)
        {
            LabelSpeed.SetActive(true);
            LabelSpeedText.text = _KeyMontaje.AnimatinSpeedText;
        }
        else
        {
            LabelSpeed.SetActive(false);
        }
    }

    public void Init(float inicio, float final, string Caption, KeyMontaje KeyMontaje, KeyMontaje KeyMontaje1, RectTransform KeysPanel)
    {
        this.KeyMontaje = KeyMontaje;
        this.KeysPanel = KeysPanel;
        this.KeyMontaje1 = KeyMontaje1;
        if (Inicio_Handle == null)
        {
            Awake();
        }
        Inicio.value = inicio;
        // A key that starts at 0 cannot move its start, and the last key, which has no next key,
        // cannot move its end.
        Inicio.interactable = inicio == 0 ? false : true;

        Final.value = final;
        Final.interactable = KeyMontaje1 != null ? true : false;

        this.Caption.text = Caption;

        UpdateSize();
    }

    public void UpdateSize()
    {
        if (KeysPanel == null)
        {
            return;
        }
        float width = KeysPanel.rect.width;
        // The bar's width is the span fraction times the panel width plus half the end handle, and
        // the bar starts half a handle to the left. Example: values of 0.2 and 0.5 on a 1000-wide
        // panel with a 20-wide handle give a width of 310 at x = 190.
        float Size = (Final.value - Inicio.value) * width + Final.handleRect.rect.width * 0.5f;
        Segmento.sizeDelta = new Vector2(Size, Segmento.sizeDelta.y);
        // The caption shows only when the bar is wider than 63, and the end handle hides at a
        // width of 20 or less.
        Caption.gameObject.SetActive(Segmento.rect.width > 63);
        UpdateColorActiva();
        Segmento.anchoredPosition = new Vector2(Inicio.value * width - Final.handleRect.rect.width * 0.5f, Segmento.anchoredPosition.y);

        Final.gameObject.SetActive(Size > 20);

    }

    public void UpdateColorActiva()
    {
        // Colour is written only when the active state differs from the tween's enabled flag, so
        // the CancelModoRealizador choice between normal and disabled colours is made only when
        // the state switches.
        if (PTWTweenGUI_Color.enabled != this.KeyMontaje.Activa)
        {
            PTWTweenGUI_Color.enabled = this.KeyMontaje.Activa;
            Segmento.GetComponent<Image>().color = this.KeyMontaje.Activa? !helperPTW.CancelModoRealizador ? ColorActiva : ColorActivaDisabled :!helperPTW.CancelModoRealizador ? ColorNormal : ColorNormalDisabled;
        }
    }

    public bool EsActiva()
    {
        return KeyMontaje.Activa;
    }

    public void Inicio_Drag()
    {

        // The new start is accepted only if it stays below the next key's start, or below 1 for
        // the last key; otherwise the handle snaps back.
        if (Inicio.value < (KeyMontaje1 != null ? KeyMontaje1.inicio : 1))
        {
            this.KeyMontaje.inicio = Inicio.value;
        }
        else
        {
            Inicio.value = this.KeyMontaje.inicio;
        }
        UpdateSize();
        PanelMontajeEscenaController.Refresh();
    }

    public void Final_Drag()
    {
        // An end at or before this key's start is reset to the next key's current start.
        if (Final.value <= this.KeyMontaje.inicio)
        {
            Final.value = KeyMontaje1.inicio;
        }
        // The next key's start and its camera-path start are both changed between the montage's
        // PreAddRemovePasteOrChangeKey and PostAddRemoveOrChangeKey calls.
        KeyMontaje1.MontajeEscena.PreAddRemovePasteOrChangeKey();
        KeyMontaje1.inicio = Final.value;
        KeyMontaje1.inicio_PathCamara = Final.value;
        KeyMontaje1.MontajeEscena.PostAddRemoveOrChangeKey();

        UpdateSize();
        PanelMontajeEscenaController.Refresh(true);
        Arrastrando = true;
    }

    public void Final_click()
    {
        Arrastrando = false;
    }

    public void Inicio_click()
    {
        Arrastrando = false;
    }
}
