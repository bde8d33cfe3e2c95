/*
 * Represents one on-screen log notification. Show sizes it to the parent's width, fills in caption
 * and text, sets the lifetime and opens the notification. The parent calls UpdatePTW each frame to
 * count the lifetime down and call Hide at zero. Hide closes the notification and asks the parent
 * to drop this item, and Ocultando limits that to once per Show.
 */
using Michsky.UI.ModernUIPack;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class DebugLogItem : MonoBehaviour
{
    public TipodeLog TipodeLog;

    public NotificationManager Notification;
    public float TiempodeVidaMaximo = 3;
    public float TiempoEjecucionMsgboxShow = 1;
    public float TiempoEjecucionMsgboxHide = 1;
    public DebugLogScreenPTW Padre;
    public RectTransform RectTransform;
    public TextMeshProUGUI Texto;
    public TextMeshProUGUI Caption;
    public float TiempodeVida;
    public Vector2 PosicionInicial = Vector2.zero;
    public LeanTweenType TweenMsgboxShow;
    public LeanTweenType TweenMsgboxHide;





    bool Ocultando;
    public Image panel;
    void Awake()
    {
        RectTransform = GetComponent<RectTransform>();

    }
    private void OnMouseDown()
    {

        // Clicking forces the lifetime negative, so the next UpdatePTW hides the item.
        TiempodeVida = -1f;
    }
    public void Show(string Captiontext, string mensaje, TipodeLog TipodeLog, float TiempodeVidaMaximo)
    {
        Ocultando = false;
        RectTransform.sizeDelta = new Vector2(Padre.GetComponent<RectTransform>().rect.width, RectTransform.sizeDelta.y);
        RectTransform.anchoredPosition = PosicionInicial;

        Texto.text = mensaje;
        Caption.text = Captiontext;
        TiempodeVida = TiempodeVidaMaximo;

        Notification.OpenNotification();

    }
    public void Hide()
    {
if (Ocultando)
        {
            return;
        }
        Ocultando = true;

        Notification.CloseNotification();
MsgboxPositionHide_Fin();
    }
    internal void UpdatePTW()
    {
        // A lifetime of 3 at 60 fps lasts about 180 frames.
        TiempodeVida -= Time.deltaTime;
        if (TiempodeVida <= 0)
        {
            Hide();
        }
    }
    public void UpdateMsgboxPosition(Vector3 p)
    {

    }
    public void MsgboxPositionShow_Fin()
    {
    }
    public void MsgboxPositionHide_Fin()
    {
        Padre.DebugLogItemHide_hide(this);
    }
}
