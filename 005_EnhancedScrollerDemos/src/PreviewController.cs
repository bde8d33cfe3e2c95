/*
 * Image preview window for a picked file. Show places a texture or render texture in the RawImage,
 * fits it inside the frame and stores the file name. Select_Click then shows a connecting message
 * and hands that name to the file picker. Processing and error messages go through the shared
 * ConectandoServidor dialog, which is hidden on start, close and disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreviewController:MonoBehaviour
{
    [SerializeField] RawImage image;
    [SerializeField] FilePicker_UI FilePicker;
    [SerializeField] private ConectandoServidorController ConectandoServidor;
    public RectTransform MarcoPreview;
    public Slider Progreso;
    public string Archivo;

    public void Dispose()
    {
        image.texture.Destruir();
    }

    // Start is called before the first frame update
    void Start()
    {
        helperPTW.ProcesoAsincrono_Porcentaje = 0;
        ConectandoServidor.Hide();
    }

    // Update is called once per frame
    void Update()
    {
        
        
    }
    #region Botones Preview
    public void Select_Click()
    {
        ConectandoServidor.Show("Conectando al Servidor", "Aceptar", false, false);
        FilePicker.Select(Archivo);
    }

    public void Close_Click()
    {
        ConectandoServidor.Hide();
        gameObject.SetActive(false);
    }
    #endregion
    #region Internals

    public void OnDisable()
    {
        ConectandoServidor.Hide();
        // Each close path deactivates this object, so the texture given to Show reaches Dispose
        // every time the window closes.
        Dispose();
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Both overloads only assign the texture, because Show1 reads its width and height for sizing
    /// and needs it assigned first.
    /// </summary>
    internal void Show(RenderTexture texturaReescalada, string archivo)
    {
        image.texture = texturaReescalada;
        Show1(archivo);
    }
    internal void Show(Texture2D texturaReescalada, string archivo)
    {
        image.texture = texturaReescalada;
        Show1(archivo);
    }

    public void ShowProcesando(string Mensaje, string TextoBoton, GameObject AvisarA, string MensajeSend)
    {
        gameObject.SetActive(true);
        ConectandoServidor.ShowMsg(Mensaje, TextoBoton, AvisarA, MensajeSend, true);
    }

    void Show1(string archivo)
    {
        Archivo = archivo;
        // Scales the image rect from the texture's own size against the frame's current rect size.
        image.GetComponent<RectTransform>().AjustarSizeProporcionalmente(new Vector2(image.texture.width, image.texture.height), MarcoPreview.rect.size);
        image.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    internal void HideProcesando()
    {
        ConectandoServidor.Hide();
    }

    internal void Error(string v)
    { 
        ConectandoServidor.Error(v);
    }
    #endregion
}
