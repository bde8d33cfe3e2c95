/*
 * Unity UI panel that edits one KeyMontaje of a MontajeEscena: sliders for fade in, fade out, path
 * start and animation speed, a color picker for the fade color, and buttons to step between keys,
 * delete keys, and copy and paste fade settings. Init binds the panel to a montage and a key and
 * calls FromKey to fill the controls. Control handlers call ToKey, which writes every control back
 * to the key, reapplies the fade at the current montage position, and refreshes the labels and the
 * montage cursor. Cargando is set during FromKey so that AnimationSpeed_Change ignores slider
 * events raised while loading. The FadeOut slider shows the tail length 1 - FadeOut, while the key
 * stores the start fraction.
 */
using System;
using GPUInstancer;
using MoonSharp.Interpreter;
using PorralCore;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public class PanelOpcionesKeyMontaje_Controller : MonoBehaviour
{
    public Slider AnimationSpeed;
    public Text AnimationSpeedText;
    public PanelMontajeEscenaController PanelMontajeEscena;
    public Text DuracionCorte;
    public Text DuracionFadeIn;
    public Text DuracionFadeOut;
    public Text DuracionPathInicio;
    public GameObject PanelDuracionPathInicio;
    public GameObject PanelTiempoFadeIn;
    public GameObject PanelTiempoFadeOut;
    public Slider FadeIn;
    public Slider CursorFadeIn;
    public Slider FadeOut;
    public Slider CursorFadeOut;
    public Slider PathInicio;
    public Slider CursorPathInicio;
    public Slider CursorInicio;
    public Button PasteButton;
    public Button PasteButton1;
    public Button DeleteKey;
    public Button DeleteKey_Next;
    public KeyMontaje KeyMontaje;
    /// <summary>
    /// Holds a reference to a key in the montage, not a copy, so pasting uses that key's values at
    /// paste time.
    /// </summary>
    private KeyMontaje _KeyCopy;

    public KeyMontaje KeyCopy
    {
        get { return _KeyCopy; }
        set { _KeyCopy = value; }
    }

    private int _KeyIndexActiva = -1;
    public bool Cargando = false;
    public MontajeEscena Montaje;
    public Text Caption;
    public KeyMontaje KeyMontaje0;
    public ColorPicker FadeColor;

    public int KeyIndexActiva
    {
        get { return _KeyIndexActiva; }
        set
        {
            _KeyIndexActiva = value;
            // -1 means no key is selected; paste also needs something copied.
            DeleteKey.interactable = value != -1;
            DeleteKey_Next.interactable = value != -1;
            PasteButton1.interactable = value != -1 && KeyCopy != null;
            PasteButton.interactable = value != -1 && KeyCopy != null;
        }
    }

    private void Awake()
    {
        // Each color change is written straight to the key.
        FadeColor.CambiandoColor += FadeColor_CambiandoColor;
        PanelDuracionPathInicio.SetActive(false);
    }

    private void FadeColor_CambiandoColor()
    {
        ToKey();
    }

    void OnDisable()
    {
        // Disabling the panel clears the selection and the clipboard and turns off the delete and
        // paste buttons.
        KeyIndexActiva = -1;
        KeyCopy = null;
        PasteButton1.interactable = false;
        PasteButton.interactable = false;
        DeleteKey.interactable = false;
        DeleteKey_Next.interactable = false;
    }

    void Start()
    {
        PasteButton1.interactable = KeyIndexActiva != -1;
        PasteButton.interactable = KeyIndexActiva != -1;
        DeleteKey.interactable = KeyIndexActiva != -1;
        DeleteKey_Next.interactable = KeyIndexActiva != -1;
    }

    public void UpdateCursores(KeyMontaje Keymontaje)
    {
        if (Keymontaje != null)
        {
            // The cursor sliders show the position inside the cut, from 0 at its start to 1 at its
            // end.
            CursorFadeOut.value = Keymontaje.PorcentajeSegmento;
            CursorFadeIn.value = Keymontaje.PorcentajeSegmento;
            UpdateFadeTimes(Keymontaje);
            CursorPathInicio.value = Keymontaje.PorcentajeSegmento;
            CursorInicio.value = KeyMontaje.inicio;
            FadeIn.value = KeyMontaje.FadeIn;
            FadeOut.value = 1 - KeyMontaje.FadeOut;
            CursorInicio_ChangeValue();
        }
    }

    public void CursorInicio_ChangeValue()
    {
        // Both starts are converted to seconds: inicio 0.2, PathInicio 0.25 and Duracion 6 show
        // 0.3 s, and the panel is hidden when the gap is 0.01 s or less.
        float Offset1 = KeyMontaje.inicio * PanelMontajeEscena.SixMontajeActivo.Duracion;
        float Offset2 = PathInicio.value * PanelMontajeEscena.SixMontajeActivo.Duracion;
        DuracionPathInicio.text = floatExtensions.ToTimeString(Offset2 - Offset1, floatExtensions.TipoTimeToString.Minutos_Segundos);
        PanelDuracionPathInicio.SetActive( Mathf.Abs(Offset1 -Offset2) > 0.01f);
    }

    public void UpdateFadeTimes(KeyMontaje Keymontaje)
    {
        PanelTiempoFadeIn.SetActive(Keymontaje.DuracionFadeIn > 0f);
        DuracionCorte.text = floatExtensions.ToTimeString(Keymontaje.duracion, floatExtensions.TipoTimeToString.MinutosSegundosDecimas);
        PanelTiempoFadeOut.SetActive(Keymontaje.DuracionFadeOut > 0f);
        DuracionFadeIn.text = floatExtensions.ToTimeString(Keymontaje.DuracionFadeIn, floatExtensions.TipoTimeToString.MinutosSegundosDecimas);
        DuracionFadeOut.text = floatExtensions.ToTimeString(Keymontaje.DuracionFadeOut, floatExtensions.TipoTimeToString.MinutosSegundosDecimas);
        // The index is shown starting from 1.
        Caption.text = string.Format(helperPTW.Traducir("Cut Scene {0}/{1} Options :: {2}"), KeyIndexActiva + 1, Montaje.KeysCount,
            floatExtensions.ToTimeString(KeyMontaje.duracion, floatExtensions.TipoTimeToString.MinutosSegundosDecimas));
    }

    public void Color_Click()
    {
        Color ColorAnterior = new Color(1f, 1f, 1f, 1f);
        Color ColorSeleccionado = FadeColor.Color;
    }

    private void ColorPicker_ColorSeleccionado(Color ColorSeleccionado)
    {
        FadeColor.Color = ColorSeleccionado;
        ToKey();
    }

    public void Init(MontajeEscena Montaje, KeyMontaje KeyMontaje)
    {
        this.KeyMontaje = KeyMontaje;
        // DameIndex returns -1 when the key is not in the montage, and the setter then disables
        // the delete and paste buttons.
        KeyIndexActiva = Montaje.DameIndex(KeyMontaje);
        this.Montaje = Montaje;

        FromKey();
    }

    public void FromKey()
    {
        // Setting slider values raises their change events; Cargando makes AnimationSpeed_Change
        // ignore them while loading.
        Cargando = true;
        FadeIn.value = KeyMontaje.FadeIn;
        FadeOut.value = 1 - KeyMontaje.FadeOut;
        FadeColor.Color = KeyMontaje.FadeColor;
        PathInicio.value = KeyMontaje.inicio_PathCamara;
        AnimationSpeed.value = KeyMontaje.AnimationSpeed;
        AnimationSpeedText.text = KeyMontaje.AnimatinSpeedText;
        UpdateFadeTimes(KeyMontaje);
        Cargando = false;
    }

    public void ToKey()
    {
        KeyMontaje.FadeIn = FadeIn.value;
        // Converts the tail length back into a start fraction: a slider value of 0.25 gives
        // FadeOut 0.75.
        KeyMontaje.FadeOut = 1 - FadeOut.value;
        KeyMontaje.FadeColor = FadeColor.Color;
        KeyMontaje.inicio_PathCamara = PathInicio.value;
        KeyMontaje.AnimationSpeed = AnimationSpeed.value;
        // Reapplies the fade at the current montage position so the preview shows the edit at
        // once.
        KeyMontaje.UpdateFade(helperPTW.PorcentajeMontaje);
        UpdateFadeTimes(KeyMontaje);
        PanelMontajeEscena.Cursor_Drag();
    }

    public void KeyAnterior_Click()
    {
        if (KeyIndexActiva > 0)
        {
            // Moves the main cursor to the previous key's start, stops the tracker, reports the
            // cursor change with the same value as both arguments, then refreshes the active key.
            helperPTW.CintaMain_MeshEditor.GUI_Realizacion.Cursor.value = Montaje.DameKey(KeyIndexActiva - 1).inicio;
            helperPTW.CintaMain_MeshEditor.GUI_Realizacion.EditTrakcerPTW.StopAll();
            helperPTW.CintaMain_MeshEditor.GUI_Realizacion.PanelMontajeEscenaController_CursorCambiado(helperPTW.CintaMain_MeshEditor
                .GUI_Realizacion.Cursor.value, helperPTW.CintaMain_MeshEditor.GUI_Realizacion.Cursor.value);
            helperPTW.CintaMain_MeshEditor.GUI_Realizacion.PanelMontajeEscenaController.UpdateKeyActiva();
        }
    }

    public void KeySiguiente_Click()
    {
        // Only steps forward when the selected key is not the last one.
        if (KeyIndexActiva < Montaje.KeysCount - 1)
        {
            helperPTW.CintaMain_MeshEditor.GUI_Realizacion.Cursor.value = Montaje.DameKey(KeyIndexActiva + 1).inicio;
            helperPTW.CintaMain_MeshEditor.GUI_Realizacion.EditTrakcerPTW.StopAll();
            helperPTW.CintaMain_MeshEditor.GUI_Realizacion.PanelMontajeEscenaController_CursorCambiado(helperPTW.CintaMain_MeshEditor
                .GUI_Realizacion.Cursor.value, helperPTW.CintaMain_MeshEditor.GUI_Realizacion.Cursor.value);
            helperPTW.CintaMain_MeshEditor.GUI_Realizacion.PanelMontajeEscenaController.UpdateKeyActiva();
        }
    }

    public void AnimationSpeed_Reset()
    {
        AnimationSpeed.value = 1f;
        AnimationSpeed_Change();
    }

    public void AnimationSpeed_Change()
    {
        // Skipped while FromKey is loading the controls.
        if (!Cargando)
        {
            ToKey();
            AnimationSpeedText.text = KeyMontaje.AnimatinSpeedText;
            PanelMontajeEscena.UpdateKeysSpeed();
        }
    }

    public void EliminarKey_Click()
    {
        if (KeyIndexActiva != -1)
        {
            // Deletion is handled by the scene montage panel, not by this panel.
            helperPTW.PanelMontajeEscena.EliminarKey(Montaje.DameKey(KeyIndexActiva));
        }
    }

    public void EliminarKeyySiguientes_Click()
    {
        if (KeyIndexActiva != -1)
        {
            helperPTW.PanelMontajeEscena.EliminarKeyySiguientes(Montaje.DameKey(KeyIndexActiva));
        }
    }
    
    public void Copy_click()
    {
        if (KeyIndexActiva != -1)
        {
            // Stores the selected key and enables pasting when a key was found.
            KeyCopy = Montaje.DameKey(KeyIndexActiva);
            PasteButton1.interactable = KeyCopy != null;
            PasteButton.interactable = KeyCopy != null;

        }
        else
        {
            PasteButton1.interactable = false;
            PasteButton.interactable = false;
        }

    }
    
    public void Paste_and_next()
    {

        if (KeyCopy != null)
        {
            // Stores every key's length first, so later rescaling has the lengths from before the
            // paste.
            Montaje.PreAddRemovePasteOrChangeKey();
            // Pastes into the selected key and every key after it, then reloads the panel from the
            // selected key.
            for (int i = KeyIndexActiva; i < Montaje.KeysCount; i++)
            {
                Montaje.DameKey(i).CopyFadeFrom(KeyCopy);
            }

            Init(Montaje, KeyMontaje);
            KeyMontaje.UpdateFade(helperPTW.PorcentajeMontaje);
        }
        else
        {
            PasteButton1.interactable = false;
            PasteButton.interactable = false;
        }
    }

    public void Paste_click()
    {

        if (KeyCopy != null)
        {
            // Pastes only into the selected key.
            KeyMontaje.CopyFadeFrom(KeyCopy );
            Init(Montaje, KeyMontaje);
            KeyMontaje.UpdateFade(helperPTW.PorcentajeMontaje);
        }
        else
        {
            PasteButton1.interactable = false;
            PasteButton.interactable = false;
        }
    }

    public void ResetDesplazamiento_Click()
    {
        // Puts the path start back on the cut start, so the path offset becomes 0.
        PathInicio.value = KeyMontaje.inicio;
        ToKey();
    }
}
