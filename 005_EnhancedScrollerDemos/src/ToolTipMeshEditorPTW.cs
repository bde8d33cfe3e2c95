/*
 * Shows one shared tooltip panel while the pointer is over this UI element, and hides it on exit
 * or when the element is disabled. Start fills any unset references from helperPTW defaults and
 * sizes the limit panel to the screen. On enter, the panel is placed at the top or bottom edge of
 * the target and filled with translated text, where separator characters become line breaks. It
 * can also notify another object by message, is moved in front of its siblings and is finally
 * clamped inside the limit panel.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using PorralCore;
using UnityEngine.UI;
using TMPro;

public class ToolTipMeshEditorPTW : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject ToolTip;
    public string TextoToolTip;
    public GameObject AviasarA;
    public bool BordeSuperiorBool = true;



    public string Mensaje = "";
    /// <summary>
    /// Every character of this string is a separate separator because Split gets it as a char
    /// array; with "#", "A#B" becomes two lines.
    /// </summary>
    public string SaltodeLinea = "#";

    /// <summary>
    /// The tooltip panel's own RectTransform, set in Start and moved by ClampToWindow.
    /// </summary>
    RectTransform panelRectTransform;
    public RectTransform DragBarLimit;
    public RectTransform PanelLimitesDrag;
    public RectTransform TransformadaToolTip;


    // Start is called before the first frame update
    void Start()
    {
        if (ToolTip == null)
        {
            ToolTip = helperPTW.CintaMain.ToolTipEditor;
        }


        if (TransformadaToolTip == null)
        {
            TransformadaToolTip = this.gameObject.GetComponent<RectTransform>();
        }

        // ToolTip must be resolved before this read, and DragBarLimit falls back to this
        // transform, so the order of these steps in Start matters.
        panelRectTransform = ToolTip.GetComponent<RectTransform>();

        if (DragBarLimit == null)
        {
            DragBarLimit = panelRectTransform;
        }

        if (PanelLimitesDrag == null)
        {
            PanelLimitesDrag = helperPTW.CintaMain_MeshEditor.GetComponent<RectTransform>();
        }


        // The limit panel takes the screen's pixel size, so clamping uses the whole screen.
        PanelLimitesDrag.sizeDelta = new Vector2(Screen.width, Screen.height);
    }

    // Update is called once per frame
    void Update()
    {

    }


    // Devuelve el tamaño de altura
    public float BordeSuperior(GameObject GO, bool Position)
    {
        // Vemos si no existe
        RectTransform sourceTransform = GO.GetComponent<RectTransform>();

        if (sourceTransform == null)
        {
            return 0;
        }

        if (Position)
        {
            // Adds pivot.y times the height to the world (Position true) or local y; y 100, pivot
            // 0.5 and height 40 give 120. Without a RectTransform the result is 0.
            return GO.transform.position.y + sourceTransform.pivot.y * sourceTransform.rect.height;
        }

        return GO.transform.localPosition.y + sourceTransform.pivot.y * sourceTransform.rect.height;
    }


    public float BordeInferior(GameObject GO, bool Position)
    {
        float va;
        RectTransform TransformadaObjetoAunchearReferencia = GO.GetComponent<RectTransform>();

        if(TransformadaObjetoAunchearReferencia==null)
        {
            return 0;
        }

        Vector2 pivot2 = TransformadaObjetoAunchearReferencia.pivot;
        // The pivot's y is forced to 0 for the calculation, and the saved pivot is restored before
        // returning.
        TransformadaObjetoAunchearReferencia.pivot = new Vector2(pivot2.x, 0);

        if (Position)
        {

            // Subtracts twice the height plus 15: y 100 and height 40 give 100 - 40 - 15 - 40 = 5.
            va = GO.transform.position.y - TransformadaObjetoAunchearReferencia.rect.height - 15 - (TransformadaObjetoAunchearReferencia.rect.height);

        }
        else
        {
            va = GO.transform.localPosition.y - 2 * TransformadaObjetoAunchearReferencia.pivot.y * TransformadaObjetoAunchearReferencia.rect.height;

        }

        TransformadaObjetoAunchearReferencia.pivot = pivot2;
        return va;
    }

    public void Pointer_Enter()
    {

        ToolTip.gameObject.SetActive(true);


        if (BordeSuperiorBool)
        {
            ToolTip.transform.position = new Vector2(TransformadaToolTip.gameObject.transform.position.x, BordeSuperior(TransformadaToolTip.gameObject, true));
        }
        else
        {
            ToolTip.transform.position = new Vector2(TransformadaToolTip.gameObject.transform.position.x, BordeInferior(TransformadaToolTip.gameObject, true));
        }

        // Consecutive separators produce empty pieces, and each of those still adds a line break.
        string[] sSplit = helperPTW.Traducir(TextoToolTip).Split(SaltodeLinea.ToCharArray());

        ToolTip.GetComponentInChildren<Text>().text = "";
        for (int i = 0; i < sSplit.Length; i++)
        {
            ToolTip.GetComponentInChildren<Text>().text += sSplit[i];

            // A break goes only between pieces, so the text never ends with one.
            if (i != sSplit.Length - 1)
                ToolTip.GetComponentInChildren<Text>().text += helperPTW.RetornodeCarro();
        }

        if (AviasarA != null)
        {
            // Mensaje is the method name to call on AviasarA; DontRequireReceiver keeps a missing
            // method from raising an error.
            AviasarA.SendMessage(Mensaje, SendMessageOptions.DontRequireReceiver);
        }
        // Becoming the last sibling draws the tooltip above the other children of its parent.
        ToolTip.gameObject.GetComponent<Transform>().SetAsLastSibling();

        ClampToWindow();
    }


    public void ClampToWindow()
    {
        // The allowed range is the limit rect minus the tooltip rect's extents, with the lower y
        // bound taken from DragBarLimit. A limit of (-960,-540)-(960,540) and a tooltip of
        // (-100,-20)-(100,20) give x in -860..860 and y in -520..520.
        Vector3 pos = panelRectTransform.localPosition;

        Vector3 minPosition = PanelLimitesDrag.rect.min - new Vector2(panelRectTransform.rect.min.x, DragBarLimit.rect.min.y);
        Vector3 maxPosition = PanelLimitesDrag.rect.max - new Vector2(panelRectTransform.rect.max.x, panelRectTransform.rect.max.y);

        pos.x = Mathf.Clamp(panelRectTransform.localPosition.x, minPosition.x, maxPosition.x);
        pos.y = Mathf.Clamp(panelRectTransform.localPosition.y, minPosition.y, maxPosition.y);


        panelRectTransform.localPosition = pos;

        if (CanvasResicePTW.ScaleFactor() != 1)
        {
            // A scale factor of 2 doubles the whole world position, including x.
            ToolTip.transform.position = ToolTip.transform.position * CanvasResicePTW.ScaleFactor();
        }
    }

    public void Pointer_Exit()
    {
        // Desactivamos el popup
        try
        {
            // Failures are swallowed so that exit, which OnDisable also runs, does not throw when
            // ToolTip is null or destroyed.
            ToolTip.gameObject.SetActive(false);
        }
        catch (System.Exception)
        {

        }


    }
    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        Pointer_Enter();
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        Pointer_Exit();
    }

    public void OnDisable()
    {
        // Hides the tooltip when the element is disabled while hovered.
        Pointer_Exit();
    }

}
