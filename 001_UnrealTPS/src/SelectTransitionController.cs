/*
 * Runs a full-screen picker that chooses the blend transition of one TexturasPTW and shows a live
 * animated preview. Show copies the photo's textures and settings, points a camera at
 * RenderTexture through PhotoshopRealTimeController, and builds the list once. It then selects the
 * photo's current transition. An EnhancedScroller draws rows from _data through the
 * IEnhancedScrollerDelegate methods, while _datosSinFiltrar keeps the full list so search and the
 * active-only filter can rebuild _data. Picking a row shares its TransicionFotosPTW with the photo
 * and replays a LeanTween preview. Aceptar_Click sends Mensaje with the photo to AvisarA, and Hide
 * tears the preview down.
 */
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using static PhotoshopRealTimeController;
using static SIX2D;
using UnityEngine;
using UnityEngine.UI;
using CellView = EnhancedUI.EnhancedScroller.EnhancedScrollerCellView;
using DataSource = EnhancedUI.EnhancedScroller.EnhancedScroller;

public class SelectTransitionController : MonoBehaviour, IEnhancedScrollerDelegate
{
  public event DameElementosDelegate DameElementos;

  public GameObject TweenTypeSelector;
  public Canvas CanvasTop;
  public string Mensaje = "Transicion_MSG";
  
  /// <summary>
  /// Row heights: AltoNormal is for plain shaders, and AltoDisolveFireShader is for the single
  /// shader row that shows extra dissolve controls.
  /// </summary>
  public float                  AltoNormal = 35;  
  public float                           AltoDisolveFireShader = 110;
  public EaseType TweenType = EaseType.EaseInOutExpo;
  public float TimePreview = 4f;
  private void Awake()
  {
    Items.SetActive(false);
    // With null, CellViewSelected selects nothing and only sets CancelJumpTo and then clears it.
    CellViewSelected(null);
  }

  public GameObject               AvisarA;
  public Text                     InterpolacionLabel;
  public Slider                   Porcentaje;
  public GameObject               Muestra;
  public GameObject               PhotoShop_Muestra;
  public Material                 TransicionMuestra;
  public RenderTexture            RenderTexture;
  public Texture TexturaFrom, TexturaTo;
  public PhotoshopRealTimeController PhotoshopRealTimeController;
  public TransicionFotosPTW       Transicion = new TransicionFotosPTW();

  private List<TransitionData> _data;
  private TransitionData[]     _datosSinFiltrar;
  public Toggle                VerActivos;
  public Toggle                QueComiencePor;
  public GameObject            Items;
  public InputField            BuscarItem;

  public DataSource vScroller;
  public Scrollbar  VerticalScrollBar;
  public CellView vCellViewPrefab;
  bool            CancelJumpTo;
  public FiltrosMagicos       FiltrosActuales;
  private TexturasPTW         TexturaPTW;
  private TexturasPTW         Textura0;


  #region LISTVIEW
  private void Start()
  {
    vScroller.Delegate = this;
  }

  public void Prueba()
  {
    
  }

  public void Porcentaje_Drag()
  {
    // The slider holds linear progress. UpdatePorcentaje eases it with TweenType and passes false
    // so the slider is not rewritten while the user drags it.
    UpdatePorcentaje(Porcentaje.value, false);
  }

  public void InterPolacion_Click()
  {
    TweenTypeSelector.SetActive(true);
    TweenTypeSelector.GetComponent<TweenTypeSelector_Controller>().Init(EaseTypeToString(TexturaPTW.TweenType));
  }

  private void TweenTypeSeleccionado(string Valor)
  {
   
    // Converts the chosen name back to an EaseType and forces UpdateFotoActiva so the label and
    // TweenType refresh. Then it restarts the preview.
    TexturaPTW.TweenType = TweenType2EaseType(Valor);
    UpdateFotoActiva(TexturaPTW, true);
    CrearLeanTween();
  }

  public void UpdateFotoActiva(TexturasPTW TexturaPTW, bool Obligar)
  {
    // Showing the same TexturasPTW again skips this block unless Obligar is true.
    if (Textura0 != TexturaPTW | Obligar)
    {
      if (TexturaPTW.TexturaFrom != null) TexturaFrom = TexturaPTW.TexturaFrom;
      if (TexturaPTW.TexturaTo != null) TexturaTo = TexturaPTW.TexturaTo;
      this.TexturaPTW = TexturaPTW;
      Textura0        = TexturaPTW;
      // The slider starts at one minus the photo's sub-segment fraction, so 0.25 gives 0.75.
      // Porcentaje_Drag then draws that frame at once.
      Porcentaje.value = 1 - TexturaPTW.PorcentajeSUBsegmento;
      Porcentaje_Drag();
      InterpolacionLabel.text = Traducir("Interpolation") + ":" + TexturaPTW.TweenType;
      TweenType               = TexturaPTW.TweenType;
    }
  }


  public void Show(TexturasPTW TexturaPTW, GameObject AvisarA)
  {
    // Matches the panel to CanvasTop's size and anchors it at the origin.
    GetComponent<RectTransform>().sizeDelta =
        CanvasTop.GetComponent<RectTransform>().sizeDelta;
    GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
    UpdateFotoActiva(TexturaPTW, false);
    this.AvisarA = AvisarA;

    PhotoShop_Muestra.SetActive(true);
    PhotoShop_Muestra.GetComponent<Camera>().enabled       = true;
    PhotoShop_Muestra.GetComponent<Camera>().targetTexture = RenderTexture;
    PhotoshopRealTimeController = PhotoShop_Muestra.GetComponent<PhotoshopRealTimeController>();
    PhotoshopRealTimeController.enabled           = true;
    PhotoshopRealTimeController.MaterialCortinillas = TransicionMuestra;
    PhotoshopRealTimeController.TexturaFrom         = TexturaFrom;
    PhotoshopRealTimeController.TexturaTo           = TexturaTo;
    PhotoshopRealTimeController.ScreenImage.material = TransicionMuestra;
    PhotoshopRealTimeController.Init(Transicion, TexturaFrom, TexturaTo,
        Porcentaje.value, Muestra);

    gameObject.SetActive(true);
    // Reload only builds the list on its first call. Later shows reuse _data as it stands,
    // including any filtered subset.
    Reload();
    // Highlights the row of the photo's current BlendFilter. If that row is filtered out, nothing
    // is selected.
    SeleccionarTransiciondelaLista(TexturaPTW.Transicion.BlendFilter);
  }

  /// <summary>
  /// Undoes Show: stops the camera, releases the render target, clears the controller's material
  /// and textures, and hides both objects.
  /// </summary>
  public void Hide()
  {
    PhotoShop_Muestra.GetComponent<Camera>().enabled       = false;
    PhotoShop_Muestra.GetComponent<Camera>().targetTexture = null;
    PhotoshopRealTimeController.enabled           = false;
    PhotoshopRealTimeController.MaterialCortinillas = null;
    PhotoshopRealTimeController.TexturaFrom         = null;
    PhotoshopRealTimeController.TexturaTo           = null;
    PhotoshopRealTimeController.ScreenImage.material = null;
    PhotoShop_Muestra.SetActive(false);
    gameObject.SetActive(false);
  }

  public void Aceptar_Click()
  {
    if (AvisarA != null) //si hay contro 
         // lador que conteste
    {
      // Row picks have already written into TexturaPTW.Transicion, so the photo's transition is
      // changed even when the panel closes through Hide alone.
      TexturaPTW.Textura = TexturaFrom;
      AvisarA.SendMessage(Mensaje, TexturaPTW);
    }

    Hide();
  }


  public void Reload()
  {
    if (_data != null) return;

    List<Shader> Shaders;

    _data = new List<TransitionData>();



    Shaders = Canvas2D.BlendShaders;
    // One row per shader index, named after the matching BlendShadersPTW_Type value. List position
    // n therefore equals the enum value until filtering.
    for (int n = 0; n < Shaders.Count; n++)
    {
      if (n != 17) //SALVO EL NUMERO 17 POR QUE ES EL DIFUSE QUE TIENE PARAMETROS
      {
        var TransitionData = new TransitionData();
        TransitionData.itemName = ((BlendShadersPTW_Type)n).ToString();
        TransitionData.Alto = AltoNormal;
        TransitionData.Transicion.BlendFilter = (BlendShadersPTW_Type)n;
        TransitionData.DisolveShader = false;
        _data.Add(TransitionData);
      }
      else
      {
        // This row differs only in its taller Alto and DisolveShader = true, which makes its cell
        // show the ramp and gradient pickers.
        var TransitionData = new TransitionData();
        TransitionData.itemName = ((BlendShadersPTW_Type)n).ToString();
        TransitionData.Alto = AltoDisolveFireShader;
        TransitionData.Transicion.BlendFilter = (BlendShadersPTW_Type)n;
        TransitionData.DisolveShader = true;
        _data.Add(TransitionData);

      }
    }


    // Keeps the full list so the filters can restore it.
    _datosSinFiltrar=new TransitionData[_data.Count];
    _data.CopyTo(_datosSinFiltrar);
    
    if (_data.Count != 0)
    {

      // Only the scrollbar is shown or hidden here.
      TaparListaVisible(false);
      vScroller.ReloadData();
    }
    else
    {
      TaparListaVisible(true);


    }


  }


  public void Buscar_Cancel()
  {
    // Clearing the text and searching again restores the full list.
    BuscarItem.text = "";
    Buscar();
  }

  /// <summary>
  /// Restores the full list first; with VerActivos on it then keeps only the enabled entries.
  /// </summary>
  public void VerFiltrosActivos()
  {
    // Snapshot is made here if Reload never ran, taking whatever _data holds.
    if (_datosSinFiltrar == null)
    {
      _datosSinFiltrar = new TransitionData[_data.Count];
      _data.CopyTo(_datosSinFiltrar);
    }


    // The full list is restored only when the counts differ. A filtered list that happens to keep
    // every row is treated as already full.
    if (_data.Count != _datosSinFiltrar.Length)
    {
      _data.Clear();
      for (int n = 0; n < _datosSinFiltrar.Length; n++) _data.Add(_datosSinFiltrar[n]);
    }

    if (VerActivos.isOn == true)
    {
      var BuscarItem = _data.FindAll(delegate(TransitionData e) {
        return e.Enabled == true;
      });

      _data.Clear();
      if (BuscarItem != null)
      {
        var Tama = BuscarItem.Count;
        _data.AddRange(BuscarItem);
      }
    }



    if (_data != null && _data.Count != 0)
    {
      TaparListaVisible(false);
      vScroller.ReloadData();
      VerticalScrollBar.value += 0.0001f;
    }
    else
    {
      TaparListaVisible(true);
    }
  }


  /// <summary>
  /// Both filters start from the full snapshot, so running a search drops the active-only filter
  /// and vice versa. The two never combine.
  /// </summary>
  public void Buscar()
  {
    if (_datosSinFiltrar == null)
    {
      _datosSinFiltrar = new TransitionData[_data.Count];
      _data.CopyTo(_datosSinFiltrar);
    }


    if (_data.Count != _datosSinFiltrar.Length)
    {
      _data.Clear();
      for (int n = 0; n < _datosSinFiltrar.Length; n++) _data.Add(_datosSinFiltrar[n]);
    }

    if (BuscarItem.text != "")
    {
      List<TransitionData> BuscarItem;
      // Both matches ignore case. Prefix mode needs the text at position 0, while the other mode
      // accepts it anywhere. For example, "in" matches "FadeIn" only in the second mode.
      if (QueComiencePor.isOn == true)
      {
        BuscarItem = _data.FindAll(delegate(TransitionData e) {
          return e.itemName.IndexOf(this.BuscarItem.text, StringComparison.InvariantCultureIgnoreCase) == 0;
        });
      }
      else
      {
        BuscarItem = _data.FindAll(delegate(TransitionData e) {
          return e.itemName.IndexOf(this.BuscarItem.text, StringComparison.InvariantCultureIgnoreCase) != -1;
        });
      }

      // _data is replaced by a new list here, while VerFiltrosActivos refills the same list in
      // place.
      _data = BuscarItem;
    }

    if (_data != null && _data.Count != 0)
    {
      TaparListaVisible(false);
      vScroller.ReloadData();
      VerticalScrollBar.value += 0.0001f;
    }
    else
    {
      TaparListaVisible(true);
    }
  }


  internal void MarcarFiltros(FiltrosMagicos interpoladoValor)
  {
    // Reloads the rows only when the value actually changes.
    if (FiltrosActuales != interpoladoValor)
    {
      FiltrosActuales = interpoladoValor;
      RefreshFiltros();
    }
  }

  public void RefreshFiltros()
  {
    vScroller.ReloadData();
    VerticalScrollBar.value += 0.0001f;
  }

  public void TaparListaVisible(bool Tapar)
  {
    VerticalScrollBar.gameObject.SetActive(!Tapar);
  }

  private void CellViewSelected(CellView cellView)
  {
    // While CancelJumpTo is true, SeleccionarTransiciondelaLista marks rows without scrolling the
    // list.
    CancelJumpTo = true;
    if (cellView != null)
    {
      int dataIndex = (cellView as TransitionCellView).DataIndex;
      // deselect all other cells
      for (int i = 0; i < _data.Count; ++i)
      {
        // dataIndex is a position in the current, possibly filtered, _data, and only that row
        // stays selected.
        _data[i].Selected = (dataIndex == i);
      }
      TransicionSeleccionada(_data[dataIndex]);

    }

    CancelJumpTo = false;

  }

  public void TransicionSeleccionada(TransitionData TransicionSeleccionada)
  {
    // The row, the photo and this controller now hold the same TransicionFotosPTW instance, so
    // later edits, such as from the dissolve panel, reach all three.
    TexturaPTW.Transicion = TransicionSeleccionada.Transicion;
    Transicion          = TransicionSeleccionada.Transicion;
    PhotoshopRealTimeController.Init(Transicion, TexturaFrom, TexturaTo,
        Porcentaje.value, Muestra);
    CrearLeanTween();
  }

  public void CrearLeanTween()
  {
    // Cancelling first keeps a single tween driving the slider at a time.
    LeanTween.cancel(gameObject);
    LeanTween.value(gameObject, UpdatePorcentaje_Tween, 0, 1,TimePreview)
        .setEase(LeanTweenType.linear)
        .setOnComplete(FinUpdateTween);
  }

  private void UpdatePorcentaje(float Valor, bool ModificarSlider)
  {

    // The raw 0–1 progress is reshaped by TweenType before reaching the preview. With
    // ModificarSlider set, the slider shows the eased value.
    var ValorInterpolado = FloatPTW.Lerp(0, 1, Valor, TweenType);
    PhotoshopRealTimeController.AplicarTextura(Transicion, TexturaFrom,
        TexturaTo,
        ValorInterpolado, Muestra);   
    PhotoshopRealTimeController.EsPreview = true;
    if (ModificarSlider) Porcentaje.value = ValorInterpolado;
  }

  private void UpdatePorcentaje_Tween(float Valor)
  {
    UpdatePorcentaje(Valor, true);
  }

  private void FinUpdateTween() {
    LeanTween.cancel(gameObject);
  }
  #region DELEGATE IMPLEMENTATIONS -- implementation of the IEnhancedScrollerDelegate interface
  public void MaskToggle_OnValueChanged(bool val)
  {
    vScroller.GetComponent<Mask>().enabled = val;
  }
  public void LoopToggle_OnValueChanged(bool val)
  {
    vScroller.Loop = val;
  }
  /// <summary>
  /// The list has zero rows until Reload has built _data.
  /// </summary>
  public int GetNumberOfCells(EnhancedScroller scroller)
  {
    if(_data!=null) return _data.Count;
    return 0;
  }
  public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
  {
    // Each row's height comes from its data: 35 or 110 with the default fields.
    return _data[dataIndex].Alto;
  }
  public CellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
  {
    // Cells are recycled by the scroller, so the callback and data are rebound on every request.
    TransitionCellView cellView = scroller.GetCellView(vCellViewPrefab) as TransitionCellView;
    cellView.name = _data[dataIndex].itemName;
    cellView.selected = CellViewSelected;
    cellView.SetData(dataIndex, _data[dataIndex]);
    return cellView;
  }

  #endregion

  internal void SeleccionarTransiciondelaLista(BlendShadersPTW_Type TipoTransicion)
  {
    // Finds the first row whose BlendFilter matches, or gets -1 when none does.
    var Index =
        _data.FindIndex(delegate(TransitionData e) { return e.Transicion.BlendFilter == TipoTransicion; });

    if (Index != -1)
    {
      for (int n = 0; n < _data.Count; n++)
        if (n != Index)
        {
          _data[n].Selected = false;
        }
        else
        {
          _data[n].Selected = true;
        }

      // The list is only scrolled to the match when the selection did not come from a cell click.
      if (CancelJumpTo == false)
      {
        vScroller.JumpToDataIndex(Index, 0, 0f, true);
      }
    }
  }

  public void DameMasElementos(DataSource scroller, int LastCellIndex, int numeroelementos)
  {
    
  }

  /// <summary>
  /// Reports that virtual paging is off, and DameMasElementos does nothing.
  /// </summary>
  public bool PaginadorVirtualActivo()
  {
    return false;

  }

  #endregion
}
