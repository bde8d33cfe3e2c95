/*
 * Shows a shared tooltip object while the pointer is over this UI element, and the static
 * ToolTipBlackActivo allows only one active instance at a time. Show moves the tooltip to the top
 * of its canvas and fills every text component. It also starts a single static coroutine that
 * calls UpdatePTW on the active instance at each step, so the tooltip follows the cursor. Hide,
 * pointer exit and OnDisable clear the active instance, whichever instance it was.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class ToolTipBlack : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public static ToolTipBlack ToolTipBlackActivo;

    public delegate void PointerDelegado();

    private RectTransform Rect;

    private Canvas Padre;
    public GameObject ToolTip;
    public TextMeshProUGUI[] ToolTipText;
    public string Mensaje;
    public bool SeguiCursor = true;

    public static bool CicloUpdateActivo;

    public static System.Collections.Generic.IEnumerator<float> CicloUpdate()
    {
        while (true)
        {
            CicloUpdateActivo = true;
            // Exceptions from the active tooltip are swallowed so the loop keeps running.
            try
            {
                if (ToolTipBlackActivo != null)
                {
                    ToolTipBlackActivo.UpdatePTW();
                }
            }
            catch (System.Exception) { }
            yield return 0f;
        }
    }

    public static SolvotoCore.TimingPTW.SolvotoCoroutineHandle Ciclo;

    public string TextoToolTip
    {
        set { Mensaje = value; }
    }

    public event PointerDelegado PointerExit;

    public event PointerDelegado PointerEnter;

    public void SetMensaje(string Mensaje)
    {
        this.Mensaje = Mensaje;
    }

    private void Awake()
    {
        if (ToolTip == null)
        {
            // Falls back to the cached shared tooltip when none is assigned.
            ToolTip = HelperCache.ToolTipBlack;
        }
        if (ToolTip != null)
        {
            Rect = ToolTip.GetComponentInChildren<RectTransform>(true);
        }
    }

    private void OnPointerExit()
    {
        Hide();
        if (PointerExit != null)
        {
            PointerExit();
        }
    }

    public void Hide()
    {
        if (ToolTip == null)
        {
            ToolTip = HelperCache.ToolTipBlack;
        }
        if (ToolTip != null)
        {
            ToolTip.SetActive(false);
        }
        ToolTipBlackActivo = null;
    }

    private void OnDisable()
    {
        Hide();
    }

    /// <summary>
    /// Subscribers to PointerEnter take over completely; only when there are none does this show
    /// Mensaje, or hide the tooltip when Mensaje equals the empty string.
    /// </summary>
    private void OnPointerEnter()
    {
        //Mostro yo mi Tooltip o mieto que me han pedido que se muestre
        if (PointerEnter != null)
        {
            PointerEnter();
        }
        else
        if (Mensaje != "")
        {
            Show(Mensaje);
        }
        else
        {
            Hide();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnPointerEnter();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnPointerExit();
    }

    public void UpdatePTW()
    {
        try
        {
            if (SeguiCursor && ToolTip.activeInHierarchy)
            {
                if (Rect == null)
                {
                    Awake();
                }
                // Places the tooltip 60 pixels right of and 20 below the cursor, then pushes it
                // back onto the screen. Example: a cursor at y 50 with height 80 gives y 30, which
                // is past the bottom, so y becomes 80 + 60 = 140. A cursor at x 900 on a 1000-wide
                // screen with width 200 gives x 960, which is past the right edge, so x becomes
                // 1000 − 200 − 60 = 740.
                ToolTip.transform.position = Input.mousePosition + new Vector3(60, -20, 0);
                if (ToolTip.transform.position.y - Rect.rect.height < 0)
                {
                    ToolTip.transform.position = new Vector3(ToolTip.transform.position.x, Rect.rect.height + ToolTip.transform.position.y * 2, 0);
                }
                if (ToolTip.transform.position.x + Rect.rect.width > Screen.width)
                {
                    ToolTip.transform.position = new Vector3(Screen.width - Rect.rect.width - (Screen.width - ToolTip.transform.position.x) * 1.5f, ToolTip.transform.position.y, 0);
                }
            }
        }
        catch (System.Exception)
        {
            if (ToolTip == null)
            {
                ToolTip = HelperCache.ToolTipBlack;
            }
        }
    }

    public void Show(string text)
    {
        if (ToolTip == null)
        {
            ToolTip = HelperCache.ToolTipBlack;
        }
        if (Padre == null)
        {
            Padre = ToolTip.GetComponentInParent<Canvas>();
        }

        // Reparenting to the canvas and moving to the last sibling draws the tooltip above the
        // rest of the UI.
        ToolTip.transform.SetParent(Padre.transform);
        ToolTip.transform.SetAsLastSibling();
        ToolTip.SetActive(true);
        if (ToolTipText == null || ToolTipText.Length == 0)
        {
            ToolTipText = ToolTip.GetComponentsInChildren<TextMeshProUGUI>(true);
        }
        int max = ToolTipText.Length;
        for (int i = 0; i < max; i++)
        {
            ToolTipText[i].text = text;
        }
        ToolTipBlackActivo = this;
        StartCicloUpdate();
    }

    public static void StartCicloUpdate(bool obligar = false)
    {
        // Keeps a single update loop: a new one starts only when the handle is no longer valid or
        // obligar is true.
        if (!obligar && Ciclo.IsValid) return;
        Ciclo = SolvotoCore.TimingPTW.RunCoroutine(CicloUpdate());
    }
}
