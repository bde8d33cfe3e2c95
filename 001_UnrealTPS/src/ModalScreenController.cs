/*
 * Runs a single reusable modal message box with an optional progress bar and text input. An MSGBox
 * overload shows the window, fills in caption, message and icon, sizes the box to the message, and
 * enables and labels the OK/Cancel or Yes/No buttons. OK_Click and Cancel_Click, also reached by
 * Enter and Escape in Update, record the pressed button and hide the box. When the hide tween
 * completes, MsgboxPositionHide_Fin runs the stored ActionOK or ActionCancel once and clears them,
 * then sends MensajeOK or MensajeCancel to AvisarA. Only one dialog's callbacks are held at a
 * time, so each MSGBox call replaces the previous ones.
 */
using Michsky.UI.ModernUIPack;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ModalScreenController : MonoBehaviour
{
    /// <summary>
    /// Its enabled flag follows the box's visibility: both Show overloads set it to true and Hide
    /// sets it to false.
    /// </summary>
    public GraphicsRayCastOverGUI CanvasPadre;

    public ModalWindowManager modalWindowManager;
    public Slider Progreso;
    public Text ProgresoText;
    public List<Sprite> Iconos;
    public InputField InputField;

    public Image Icon;
    public Button BotonOKYes;
    public Button Cancel_No;
    public GameObject AvisarA;

    /// <summary>
    /// Callbacks for the current dialog; MsgboxPositionHide_Fin runs them at most once and then
    /// clears them.
    /// </summary>
    Action ActionOK;
    Action ActionCancel;

    public Text Msgbox_Mensaje;
    public Text Msgbox_Caption;
    public TextMeshProUGUI MensajeText;
    public TextMeshProUGUI CaptionText;
    public RectTransform MsgBox;
    
    public GameObject ProgresoPanel;
    /// <summary>
    /// Message names sent to AvisarA through SendMessage on OK or Cancel; each MSGBox call
    /// overwrites them.
    /// </summary>
    public string MensajeOK = "MSGBox_Ok_Msg";
    public string MensajeCancel = "MSGBox_Cancel_Msg";

    public float TiempoEjecucionMsgboxShow = 1f;
    public float TiempoEjecucionMsgboxHide = 1f;

    /// <summary>
    /// Kept from the last Show, so the parameterless Show and the short MSGBox overloads reuse the
    /// earlier progress panel visibility; Hide resets it to false.
    /// </summary>
    private bool MostrarProgreso = false;

    public LeanTweenType TweenMsgboxShow;
    public LeanTweenType TweenMsgboxHide;

    /// <summary>
    /// Set by OK_Click or Cancel_Click before hiding, and read when the hide tween completes to
    /// choose the callback and the message.
    /// </summary>
    MsgboxButtonsPulsado BotonPulsado;
    string ModuloActivoAnterior;

    void Awake()
    {
        Hide();
    }

    void Start()
    {

    }

    public void Show(bool MostrarProgreso, string TextoBarraProgreso, bool MostrarInput)
    {
        gameObject.SetActive(true);
        ProgresoPanel.SetActive(MostrarProgreso);
        ProgresoText.text = TextoBarraProgreso;

        this.MostrarProgreso = MostrarProgreso;

        modalWindowManager.gameObject.SetActive(true);
        if (modalWindowManager != null) { modalWindowManager.OpenWindow(); }
        CanvasPadre.enabled = true;

        // The input is emptied on every show, so text typed in an earlier dialog is not sent
        // again.
        InputField.gameObject.SetActive(MostrarInput);
        InputField.text = "";
    }

    public void Show()
    {

        CanvasPadre.Show(false);

        gameObject.SetActive(true);
        ProgresoPanel.SetActive(MostrarProgreso);

        if (modalWindowManager != null) { modalWindowManager.OpenWindow(); }
        CanvasPadre.enabled = true;
    }

    public void Hide()
    {
        // Does nothing when already hidden, so repeated calls, such as MsgboxHide followed by
        // MsgboxPositionHide_Fin, notify HelperCache only once.
        if (gameObject.activeInHierarchy)
        {
            ProgresoPanel.SetActive(false);
            MostrarProgreso = false;

            gameObject.SetActive(false);
            MsgBox.gameObject.SetActive(false);
            
            if (modalWindowManager != null) { modalWindowManager.CloseWindow(); }
            CanvasPadre.enabled = false;

            HelperCache.MsgBox_Hide();
            
        }
    }

    void Update()
    {
        // While this object is active, Enter or keypad Enter confirms and Escape cancels, exactly
        // like clicking the buttons.
        if (InputPTW.GetKeyDown(KeyCode.KeypadEnter) || InputPTW.GetKeyDown(KeyCode.Return) || InputPTW.Enter)
        {
            OK_Click();
        }
        if (InputPTW.GetKeyDown(KeyCode.Escape, "", true, true))
        {
            Cancel_Click();
        }
    }

    public void MsgboxShow() {

        // Animates a value from 0 to 1 over TiempoEjecucionMsgboxShow seconds with the chosen
        // easing, passing each step to UpdateMsgboxPosition.
        LeanTween.value(gameObject, UpdateMsgboxPosition, 0f, 1f, TiempoEjecucionMsgboxShow).setEase(TweenMsgboxShow).setOnComplete(MsgboxPositionShow_Fin);

    }

    public void UpdateMsgboxPosition(float p)
    {
    }

    public void MsgboxPositionShow_Fin()
    {
    }

    public void MsgboxHide()
    {
        // The box is hidden at once; callbacks and messages are delivered only after the 1 to 0
        // tween of TiempoEjecucionMsgboxHide seconds completes.
        Hide();

        LeanTween.value(gameObject, UpdateMsgboxPosition, 1f, 0f, TiempoEjecucionMsgboxHide).setEase(TweenMsgboxHide).setOnComplete(MsgboxPositionHide_Fin);
    }

    public void MsgboxPositionHide_Fin()
    {
        Hide();
        // Callbacks are nulled after use, so closing a later dialog cannot run them again.
        if (ActionOK != null || ActionCancel != null)
        {
            switch (BotonPulsado)
            {
                case MsgboxButtonsPulsado.OK_Yes:
                    if (!InputField.gameObject.activeInHierarchy)
                    {
                        ActionOK?.Invoke();
                    }
                    else
                    {
                        ActionOK?.Invoke();
                    }
                    break;
                case MsgboxButtonsPulsado.Cancel_No:
                    if (!InputField.gameObject.activeInHierarchy)
                    {
                        ActionCancel?.Invoke();
                    }
                    else
                    {
                        ActionCancel?.Invoke();
                    }
                    break;
            }
            ActionOK = null;
            ActionCancel = null;
        }
        // Unity's implicit bool test is false for a null or destroyed object, and in that case no
        // message is sent.
        if (AvisarA)
        {
            switch (BotonPulsado)
            {
                case MsgboxButtonsPulsado.OK_Yes:
                    // The input field's own active flag tells whether this dialog asked for input.
                    // If it did, the text goes as the SendMessage argument, and
                    // DontRequireReceiver lets a target without a handler ignore the message.
                    if (!InputField.gameObject.activeSelf)
                    {
                        AvisarA.SendMessage(MensajeOK, SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        AvisarA.SendMessage(MensajeOK, InputField.text, SendMessageOptions.DontRequireReceiver);
                    }
                    break;
                case MsgboxButtonsPulsado.Cancel_No:
                    if (!InputField.gameObject.activeSelf)
                    {
                        AvisarA.SendMessage(MensajeCancel, SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        AvisarA.SendMessage(MensajeCancel, InputField.text, SendMessageOptions.DontRequireReceiver);
                    }
                    break;
            }

           
        }
    }

    /// <summary>
    /// Sets the range and value of the progress bar and hides both buttons, so a progress-only
    /// dialog offers nothing to click.
    /// </summary>
    public void UpdateProgreso(float value, float minvalue = 0, float maxvalue = 1)
    {
        Progreso.minValue = (minvalue);
        Progreso.maxValue = (maxvalue);
        Progreso.value = (value);

        BotonOKYes.gameObject.SetActive(false);
        Cancel_No.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Keeps the current progress panel state and passes no progress text.
    /// </summary>
    public void MSGBox(GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, string MensajeOK = "MSGBox_Ok_Msg", string MensajeCancel = "MSGBox_Cancel_Msg")
    {
        MSGBox(MostrarProgreso, "", AvisarA, Caption, Mensaje, Icono, Botones, MensajeOK, MensajeCancel);
    }
    /// <summary>
    /// Same as MSGBox but with the text input shown; its text is sent with the reply message to
    /// AvisarA.
    /// </summary>
    public void MSGBoxInput(GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, string MensajeOK = "MSGBox_Ok_Msg", string MensajeCancel = "MSGBox_Cancel_Msg")
    {
        MSGBox(true, MostrarProgreso, "", AvisarA, Caption, Mensaje, Icono, Botones, MensajeOK, MensajeCancel, null, null);
    }

    public void MSGBox(bool MostrarProgreso, string TextoProgreso, GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, string MensajeOK = "MSGBox_Ok_Msg", string MensajeCancel = "MSGBox_Cancel_Msg")
    {
        MSGBox(false, MostrarProgreso, TextoProgreso, AvisarA, Caption, Mensaje, Icono, Botones, MensajeOK, MensajeCancel, null, null);
    }

    /// <summary>
    /// Callback variant: the message names are stored as empty strings.
    /// </summary>
    public void MSGBox(bool MostrarProgreso, string TextoProgreso, GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, Action ActionOK, Action ActionCancel)
    {
        MSGBox(false, MostrarProgreso, TextoProgreso, AvisarA, Caption, Mensaje, Icono, Botones, "", "", ActionOK, ActionCancel);
    }

    public void MSGBox(bool MostrarInput, bool MostrarProgreso, string TextoProgreso, GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, string MensajeOK = "MSGBox_Ok_Msg", string MensajeCancel = "MSGBox_Cancel_Msg",Action ActionOK = null, Action ActionCancel = null)
    {
        // Show receives an empty progress text, and TextoProgreso then overwrites it.
        Show(MostrarProgreso, "", MostrarInput);

        ProgresoText.text = TextoProgreso;

        MsgboxShow();
        this.AvisarA = AvisarA;
        this.MensajeOK = MensajeOK;
        this.MensajeCancel = MensajeCancel;
        this.ActionOK = ActionOK;
        this.ActionCancel = ActionCancel;
        Msgbox_Mensaje.text = Mensaje;
        Msgbox_Caption.text = Caption;
        MensajeText.text = Mensaje;
        CaptionText.text = Caption;
        // The icon enum value indexes Iconos directly, so the list order must match MsgboxIcon and
        // hold an entry for every value used.
        Icon.sprite = Iconos[(int)Icono];
        // The box height is 125 plus the message's preferred height, so a 40-unit message gives
        // 165; the width stays the same.
        MsgBox.sizeDelta = new Vector2(MsgBox.sizeDelta.x,125f+ Msgbox_Mensaje.preferredHeight);
        MsgBox.anchoredPosition = Vector3.zero;

        // Both buttons start hidden, and each case enables and labels only the ones it needs; a
        // value not listed leaves both hidden.
        BotonOKYes.gameObject.SetActive(false);
        Cancel_No.gameObject.SetActive(false);
        switch (Botones)
        {
            case MsgboxButtons.OK:
             
                BotonOKYes.gameObject.SetActive(true);

                // Labels are translated at show time and written to every TextMeshPro child,
                // inactive ones included.
                TextMeshProUGUI[] tmps = BotonOKYes.GetComponentsInChildren<TextMeshProUGUI>(true);
                int l= tmps.Length;
                for (int a = 0; a < l; a++)
                {
                    tmps[a].text = Traductor.Traducir("Ok");
                }
                
                break;
            case MsgboxButtons.Cancel:
                Cancel_No.gameObject.SetActive(true);

                TextMeshProUGUI[] tmpsc = Cancel_No.GetComponentsInChildren<TextMeshProUGUI>(true);
                l = tmpsc.Length;
                for (int a = 0; a < l; a++)
                {
                    tmpsc[a].text = Traductor.Traducir("Cancel");
                }
                break;

            case MsgboxButtons.OK_Cancel:
                BotonOKYes.gameObject.SetActive(true);
                Cancel_No.gameObject.SetActive(true);

                tmps = BotonOKYes.GetComponentsInChildren<TextMeshProUGUI>(true);
                l = tmps.Length;
                for (int a = 0; a < l; a++)
                {
                    tmps[a].text = Traductor.Traducir("Ok");
                }

                tmpsc = Cancel_No.GetComponentsInChildren<TextMeshProUGUI>(true);
                l = tmpsc.Length;
                for (int a = 0; a < l; a++)
                {
                    tmpsc[a].text = Traductor.Traducir("Cancel");
                }
                break;
            // Yes/No reuses the OK and Cancel buttons with other labels, so Yes reports OK_Yes and
            // No reports Cancel_No.
            case MsgboxButtons.Yes_No:
                BotonOKYes.gameObject.SetActive(true);
                Cancel_No.gameObject.SetActive(true);

                tmps = BotonOKYes.GetComponentsInChildren<TextMeshProUGUI>(true);
                l = tmps.Length;
                for (int a = 0; a < l; a++)
                {
                    tmps[a].text = Traductor.Traducir("Yes");
                }

                tmps = Cancel_No.GetComponentsInChildren<TextMeshProUGUI>(true);
                l = tmps.Length;
                for (int a = 0; a < l; a++)
                {
                    tmps[a].text = Traductor.Traducir("No");
                }
                break;
        }
    }

    public void OK_Click()
    {
        // The choice is stored before hiding because the callbacks run later, when the tween
        // completes.
        BotonPulsado = MsgboxButtonsPulsado.OK_Yes;
        MsgboxHide();
    }

    public void Cancel_Click()
    {
        BotonPulsado = MsgboxButtonsPulsado.Cancel_No;
        MsgboxHide();
    }
}
