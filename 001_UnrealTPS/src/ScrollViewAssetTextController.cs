/*
 * Hosts a TMP input field inside a scroll view for an Asset2DText. Init moves the field into
 * Content, attaches this view under the asset and registers itself as the asset's Scrollview.
 * Dispose moves the field back and destroys the view. UpdateContentSize matches the content height
 * to the text's preferred height.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewAssetTextController : MonoBehaviour
{
    public TMP_InputField text;
    public RectTransform textRect;
    public Asset2DText Asset;
    public Transform PadreAnterior;
    public Transform Content;
    public RectTransform ContentRect;
    public TMP_Text TextComponent;
    public ScrollRect ScrollView;
    public Scrollbar Vertical;

    /// <summary>
    /// Inverts the scrollbar value. For example, Vertical.value = 0.25 gives Porcentaje = 0.75.
    /// </summary>
    public float Porcentaje
    {
        get
        {
            return 1f - Vertical.value;
        }
        set
        {
            Vertical.value = 1f - value;
        }
    }
    public bool HideOverflowControls
    {
        get { return !Vertical.gameObject.activeInHierarchy; }
        set
        {
            Vertical.gameObject.SetActive(!value);
        }
    }
 
    public RectTransform ScrollRect;
    /// <summary>
    /// GetComponentInChildren also checks Content itself, so ContentRect is usually Content's own
    /// RectTransform.
    /// </summary>
    private void Awake()
    {
        ContentRect = Content.GetComponentInChildren<RectTransform>(true);
        ScrollRect = GetComponent<RectTransform>();
    }

    /// <summary>
    /// The original parent is stored before the field moves, so that Dispose can put it back.
    /// </summary>
    internal void Init(TMP_InputField text, Asset2DText Asset)
    {
        this.text = text;
        textRect = text.GetComponent<RectTransform>();
        this.TextComponent= text.textComponent;
        this.Asset = Asset;
        PadreAnterior = text.gameObject.transform.parent;
        text.gameObject.transform.SetParent(this.Content);
        gameObject.transform.SetParent(Asset.gameObject.transform);
        gameObject.SetActive(true);
        Asset.Scrollview = this;
    }

    /// <summary>
    /// Returns the field to its former parent and zeroes its position and size, then destroys this
    /// view at once.
    /// </summary>
    public void Dispose()
    {
        text.transform.SetParent(PadreAnterior);
        textRect.anchoredPosition = Vector2.zero;
        textRect.sizeDelta = Vector2.zero;
        DestroyImmediate(gameObject);
    }

    internal void UpdateContentSize()
    {
        try
        {
            // Only the height follows the text; the width is kept. Any exception is swallowed,
            // which leaves the sizes unchanged.
            ContentRect.sizeDelta = new Vector2(ContentRect.sizeDelta.x,TextComponent.preferredHeightPTW());
            ScrollRect.sizeDelta = Vector2.zero;
            ScrollRect.anchoredPosition = Vector2.zero;
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Marks the text material dirty, wraps the current rendering material in a MaterialFont, and
    /// loads the given font's settings into it through an XML round trip.
    /// </summary>
    internal void UpdateTextMaterial(MaterialFont MaterialFont)
    {
        Material matOriginal = TextComponent.materialForRendering;
        TextComponent.SetMaterialDirty();
        MaterialFont mat = new MaterialFont(matOriginal);
        mat.FromXML(MaterialFont.ToXML(), null);
    }
}
