/*
 * Draws one scroller row for a TransitionData and writes toggle and arrow clicks back into it.
 * SetData binds the data and subscribes to its selectedChanged event, so the highlight color
 * follows Selected. FromDatatoView and FromViewToData copy fields between the data and the
 * widgets. Each click then calls the selected delegate, which SelectTransitionController sets to
 * its CellViewSelected. Dissolve rows also show their ramp and gradient textures.
 */
using static SIX2D;
using SolvotoCore;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;


public class TransitionCellView : EnhancedScrollerCellView
{
  public SelectTransitionController SelectTransition;
  public TransitionData _data;
  public GameObject Arriba;
  public GameObject Abajo;
  public RawImage    RampTexture;
  public RawImage GradientTexture;
  public Image selectionPanel;
  public Text itemNameText;
  [SerializeField]
  Toggle Enabled, Visible;

  public Color selectedColor, unSelectedColor, DragColor,selectedDragColor=new Color(1,.5f,0),unSelectedDragColor=new Color(1,1,1);
  public SelectedDelegate selected;

  public GameObject DisolveShaderPanel;


  public int DataIndex { get; private set; }


  public void OnDisable()
  {
  }

  void OnDestroy()
  {
    // Drops the event subscription so the data no longer calls a destroyed view.
    if (_data != null)
    {
      _data.selectedChanged -= SelectedChanged;
    }
  }

  public void SetData(int dataIndex, TransitionData data)
  {

    // Cells are reused for other rows, so the old data's event must be released. Otherwise its
    // changes would recolor this view.
    if (_data != null)
    {
      _data.selectedChanged -= SelectedChanged;
    }

    DataIndex = dataIndex;
    _data = data;
    FromDatatoView();

      // Removing before adding leaves exactly one subscription even when the same data is bound
      // again. The following call applies the current state immediately.
      _data.selectedChanged -= SelectedChanged;
      _data.selectedChanged += SelectedChanged;
      SelectedChanged(data.Selected);
    }

    public void FromDatatoView()
    {
      itemNameText.text = _data.itemName;
      Enabled.isOn = _data.Enabled;
      Visible.isOn = _data.Visible;
      Arriba.SetActive(_data.MostarArribaAbajo);
      Abajo.SetActive(_data.MostarArribaAbajo);
      // The Visible toggle is only offered while Enabled is on.
      Visible.gameObject.SetActive(Enabled.isOn);

      gameObject.Alto(_data.Alto);

      if (_data.DisolveShader)
      {
        DisolveShaderPanel.SetActive(true);
        // Both IDs index Canvas2D lists directly, so they must stay within those ranges.
        // DisolveShaderPanelController keeps them there by wrapping.
        RampTexture.texture = Canvas2D.RampTextures[_data.Transicion.RampTexture_ID];
        GradientTexture.texture = Canvas2D.GradientTextures[_data.Transicion.GradientTexture_ID];
      }
      else DisolveShaderPanel.SetActive(false);
    }

    public void Arriba_Click()
  {
    // The direction is stored as "U" or "D" in the data before the owner is notified.
    _data.OrdenarFiltro = "U";
      if (selected != null)
        selected(this);
    }

  public void Abajo_click()
  {
    _data.OrdenarFiltro = "D";
    if (selected != null)
      selected(this);
  }

    public void FromViewToData_click()
    {
        FromViewToData();
    }


    public void FromViewToData()
    {
      _data.itemName = itemNameText.text;
      _data.Enabled = Enabled.isOn;
      _data.Visible = Visible.isOn;
    }

    private void SelectedChanged(bool selected)
    {
      // Called by the data's selectedChanged event and once from SetData.
      selectionPanel.color = selected ? selectedColor : unSelectedColor; 
    }

    public void PointerEnter()
    {
    
    }

    public void PointerExit()
    {
     
    }

  public void OnSelected()
  {
    // Each call flips Enabled and then reports the change through Enabled_Click.
    Enabled.isOn = !Enabled.isOn;
    Enabled_Click();
  }

  public void Enabled_Click()
  {
    _data.Enabled = Enabled.isOn;

    if (selected != null)
      selected(this);
    
  }

  public void Visible_Click()
  {
    _data.Visible = Visible.isOn;

    if (selected != null)
      selected(this);
  }





}
