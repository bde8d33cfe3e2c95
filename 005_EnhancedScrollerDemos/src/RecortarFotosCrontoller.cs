/*
 * Crops a screen region under a movable frame into a texture and applies image filters to it.
 * CargarImagen loads an image and sets the crop size. Filter_Click either runs a filter at once or
 * opens an options panel, and that panel calls back into one of the AplicarFiltro entry points.
 * AplicarFiltro captures the crop once, processes it with Texture2dFiltersPTW, and shows
 * Filtros.TexturaResultado over the frame. RecortarFoto_Click captures the crop and messages
 * AvisarA with the texture and a sprite made from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CielaSpike;
using PorralCore;

public class RecortarFotosCrontoller : MonoBehaviour {
  public SimpleSlider SimpleSlider;
  public Vector2 SizeCrop= new Vector2(160,160);
  public ColorSelectorController ColorSelectorController;
  public BitonalOpcionesController BitonalOpciones;
  public GameObject AplicandoFiltro;
	public TextureFormat TextureFormat=TextureFormat.RGB24; 
  public Texture2D TexturaRecortada;
  public Sprite SpriteRecortado;
	public RectTransform Recuadro;
	public RawImage Content;
  public RawImage FilterImage;
	public GameObject RecuadroImagen;
  public Sprite RecuadroProfile;
  public Sprite RecuadroCuadrado;

  
	public GameObject AvisarA;
	public Slider Ancho,Alto;
  public int MatrixSize = 9;
  public int Bias = 1;
  public GameObject ConectandoServidor;
  public Toggle LockAspect;
  /// <summary>
  /// Re-entry guard shared by Ancho_Change and Alto_Change.
  /// </summary>
  bool CancelSize=false;
  Vector2 RecuadroRecorteSize;
  Texture2dFiltersPTW Filtros = new Texture2dFiltersPTW();
  public bool GrayScale=false;
  public List<GameObject> ObjetosParaOcultar;
  

  public void ObjetosVisibles(bool Visible)
  {
    for (int a=0;a<ObjetosParaOcultar.Count;a++)
    {
      ObjetosParaOcultar[a].SetActive(Visible);
    }
  }

	public void RecortarFoto_Click()
	{
    StartCoroutine(Recortar());
	}
  public void CerrarFiltro_click()
  {
    FilterImage.gameObject.SetActive(false);
  }
  /// <summary>
  /// Hides the frame image and ObjetosParaOcultar, then waits for the end of the frame so
  /// ReadPixels reads the rendered screen without them.
  /// </summary>
  IEnumerator Recortar()
  {
    RecuadroImagen.SetActive(false);
    ObjetosVisibles(false);
    yield return new WaitForEndOfFrame();
    Texture2D tex = new Texture2D ((int)SizeCrop.x,(int)SizeCrop.y, TextureFormat, false);
    Vector2 Pos = Recuadro.anchoredPosition;
    // The rect reads a region of exactly SizeCrop, which fits in tex.
    tex.ReadPixels (new Rect (Pos.x, Pos.y,(int)SizeCrop.x,(int)SizeCrop.y), 0, 0);
    tex.Apply ();
    TexturaRecortada = tex;
    // Both results are kept in fields, and each is then sent to AvisarA; a missing receiver is
    // allowed.
    SpriteRecortado = helperPTW.texture2sprite(TexturaRecortada);

    RecuadroImagen.SetActive(true);
    ConectandoServidor.gameObject.SetActive(true);
    Recuadro.gameObject.SetActive(false);
    AvisarA.SendMessage("Textura_Resize",TexturaRecortada,SendMessageOptions.DontRequireReceiver);
    AvisarA.SendMessage("SpriteRecortado",SpriteRecortado,SendMessageOptions.DontRequireReceiver);

    ObjetosVisibles(true);
  }
	/// <summary>
	/// Clearing TexturaRecortada makes the next AplicarFiltro capture a fresh crop of the new
	/// image. SizeCrop is set only after the layout reset.
	/// </summary>
	public void CargarImagen(Vector2 RecuadroRecorte,Texture2D Textura,GameObject AviasarA,bool EsProfle)
	{
    if(EsProfle)
    {
      RecuadroImagen.GetComponent<Image>().sprite= RecuadroProfile;
    }else
    {
      RecuadroImagen.GetComponent<Image>().sprite= RecuadroCuadrado;
    }
    RecuadroRecorteSize = RecuadroRecorte;
    Content.texture=Textura;
    TexturaRecortada = null;
    AdaptaraCropSize_click();
    SizeCrop = RecuadroRecorte;
  }
  public void OnDisable()
  {
     helperPTW.TexturasTemporales_Destruir();
  }
  public void OriginalSize_click()
  {
    FilterImage.gameObject.SetActive(false);
    Content.SetNativeSize();
  }
  /// <summary>
  /// Resets both scale sliders to 1 and sizes the frame and content to the crop size. It then
  /// centres the frame from the screen and RecuadroImagen sizes: on a 1920x1080 screen with a
  /// 400x400 frame image, that is (760, 340).
  /// </summary>
  public void AdaptaraCropSize_click()
  {
    FilterImage.gameObject.SetActive(false);
    Recuadro.gameObject.SetActive(true);
    Show();
    Ancho.value = 1;Alto.value=1;
    Recuadro.sizeDelta = RecuadroRecorteSize;
    Recuadro.GetComponent<Image>().enabled=true;
    Content.GetComponent<RectTransform>().sizeDelta = RecuadroRecorteSize;
    Content.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    Recuadro.GetComponent< RectTransform>().anchoredPosition = new Vector2(Screen.width/2- RecuadroImagen.Ancho()/2 , Screen.height/2 - RecuadroImagen.Alto()/2);
    gameObject.ZOrder(0);
  }
  /// <summary>
  /// Glow and Acuarela run directly. ColorBalance and Solarise open the color selector, which later
  /// calls ColorSelectorController_AplicarFiltro. Contrast opens SimpleSlider, and Bitonal shows
  /// BitonalOpciones. Any other name does nothing.
  /// </summary>
  public void Filter_Click(string Filtro)
  {
    switch(Filtro)
    {
      case "Glow": StartCoroutine(AplicarFiltro(Filtro));break;
      case "ColorBalance": ColorSelectorController.Show("ColorBalance" ,helperPTW.Traducir("ColorBalance"));break;
      case "Bitonal":BitonalOpciones.gameObject.SetActive(true);break;
      case "Solarise":ColorSelectorController.Show("Solarise",helperPTW.Traducir("SolarizeOptions"));;break;
      case "Contrast":SimpleSlider.Show("Contrast", helperPTW.Traducir("ContrastLevelCaption"), helperPTW.Traducir("ContrastLevel"), 5,0,25);;break;
      case "Acuarela":StartCoroutine(AplicarFiltro(Filtro));;break;
    }
  }
  public void ColorSelectorController_AplicarFiltro(string filtro)
  {
    // Copies the chosen color first, because ColorBalance and Solarise read this field when the
    // coroutine runs.
    ColorSeleccionado = ColorSelectorController.ColorSeleccionado;
    StartCoroutine(AplicarFiltro(filtro));
  }
    public void SimpleSlider_AplicarFiltro(string filtro)
  {
    StartCoroutine(AplicarFiltro(filtro));
  }

  public void AplicarFiltro_Bitonal()
  {
      StartCoroutine(AplicarFiltro("Bitonal"));
  }
  /// <summary>
  /// Filled only by ColorSelectorController_AplicarFiltro and read by the ColorBalance and Solarise
  /// branches.
  /// </summary>
  Color32 ColorSeleccionado;
  public IEnumerator AplicarFiltro(string Filtro)
  {
    ObjetosVisibles(false);
    AplicandoFiltro.SetActive(true);
    RecuadroImagen.SetActive(false);
    yield return new WaitForEndOfFrame();

    // The crop is captured only once per loaded image, so each filter starts from that same
    // capture rather than from the screen.
    if(TexturaRecortada==null)
    {
      Texture2D tex = new Texture2D ((int)SizeCrop.x,(int)SizeCrop.y, TextureFormat, false);
      Vector2 Pos = Recuadro.anchoredPosition;
      tex.ReadPixels (new Rect (Pos.x, Pos.y,(int)SizeCrop.x,(int)SizeCrop.y), 0, 0);
      tex.Apply ();
      TexturaRecortada = tex;

    }
      RecuadroImagen.SetActive(true);
      Recuadro.gameObject.SetActive(false);
      ObjetosVisibles(true);
    // Contrast, Acuarela and Glow run through StartCoroutineAsync, and this coroutine waits on
    // task.Wait() before it uses the result.
    Task task;
    switch(Filtro)
    {
      case "ColorBalance":
      if(TexturaRecortada!=null)
      {
        // The channels are passed in blue, green, red order.
        Filtros.ColorBalance(TexturaRecortada, ColorSeleccionado.b, ColorSeleccionado.g, ColorSeleccionado.r);
      }
      break;
      case "Bitonal":
      Filtros.Bitonal(TexturaRecortada, BitonalOpciones.darkColor.color, BitonalOpciones.lightColor.color, (int)BitonalOpciones.threshold.value);
      break;
      case "Solarise":
      Filtros.Solarise(TexturaRecortada, ColorSeleccionado.b, ColorSeleccionado.g, ColorSeleccionado.r);
      break;
      case "Contrast":
      this.StartCoroutineAsync(Filtros.Contrast(TexturaRecortada, (int)SimpleSlider.Valor), out task);
      yield return StartCoroutine(task.Wait());
      break;
      case "Acuarela":
      this.StartCoroutineAsync(Filtros.MedianFilter(TexturaRecortada, MatrixSize, Bias, GrayScale), out task);
      yield return StartCoroutine(task.Wait());
      break;
      case "Glow":
      this.StartCoroutineAsync(Filtros.DilateAndErodeFilter(TexturaRecortada, 11, Texture2dFiltersPTW.MorphologyType.Dilation, true, false, true), out task);
      yield return StartCoroutine(task.Wait());
      break;
    }
    // The result is sized to the crop texture and placed at the frame's position, so it covers the
    // cropped area.
    FilterImage.GetComponent<RectTransform>().sizeDelta = new Vector2(TexturaRecortada.width,TexturaRecortada.height);
    FilterImage.GetComponent<RectTransform>().anchoredPosition = Recuadro.anchoredPosition;
    FilterImage.texture = Filtros.TexturaResultado;
     FilterImage.gameObject.SetActive(true);
    AplicandoFiltro.SetActive(false);

    gameObject.ZOrder(0);
    FilterImage.gameObject.ZOrder(0);
    Recuadro.gameObject.ZOrder(0);
    Recuadro.gameObject.SetActive(true);
  }
  public void Show(){
    SimpleSlider.gameObject.SetActive(false);
    Recuadro.gameObject.SetActive(true);ConectandoServidor.SetActive(false);
		gameObject.SetActive(true);
  }
	public void Hide(){
     Recuadro.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
  void ZOrder()
  {
    Recuadro.gameObject.ZOrder(0);
  }
  /// <summary>
  /// With LockAspect on, the other slider is copied first. The guard makes any nested call to
  /// either handler return at once. Example: a 160x160 frame with Ancho 1.5 and Alto 1 gives
  /// content of 240x160, or 240x240 when locked.
  /// </summary>
  public void Ancho_Change()
  {
    if(CancelSize){return;}

    CancelSize=true;
    if(LockAspect.isOn){Alto.value = Ancho.value;}
    // Each axis scales from the matching frame dimension.
    Content.GetComponent<RectTransform>().sizeDelta = new Vector2(Recuadro.sizeDelta.x*Ancho.value,Recuadro.sizeDelta.y*Alto.value);
    CancelSize=false;
  }
	public void Alto_Change()
	{
    if(CancelSize){return;}
    CancelSize=true;
    if(LockAspect.isOn){Ancho.value = Alto.value;}
		 // Height uses sizeDelta.y, matching Ancho_Change.
		 Content.GetComponent<RectTransform>().sizeDelta = 
      new Vector2(Recuadro.sizeDelta.x*Ancho.value,Recuadro.sizeDelta.y*Alto.value);
    CancelSize=false;
	}
	/// <summary>
	/// The option panels, the progress indicator and the filter result start hidden until a filter
	/// or its options are requested.
	/// </summary>
	void Start () {
    ColorSelectorController.gameObject.SetActive(false);
    AplicandoFiltro.gameObject.SetActive(false);
    BitonalOpciones.gameObject.SetActive(false);
    FilterImage.gameObject.SetActive(false);
	}
	
	void Update () {
		
	}
}
