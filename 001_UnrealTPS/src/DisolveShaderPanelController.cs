/*
 * Lets a panel step through the gradient and ramp texture indices of one TransitionCellView's
 * transition and set its thickness from a slider. Start copies the cell's TransitionData
 * reference, so every edit changes the same object the cell draws from. Next and previous wrap
 * around the matching Canvas2D texture list. After each change, UpdateData redraws the cell.
 */
using static SIX2D;
using UnityEngine;
using UnityEngine.UI;

public class DisolveShaderPanelController : MonoBehaviour
{
    [SerializeField]
    TransitionCellView TransicionesCellView;
    public Slider Thickness;

    TransitionData _data;

    void Start()
    {
        // Read once in Start, so the cell's _data must already be assigned by then. If the cell is
        // later rebound to another TransitionData, this panel keeps editing the old one.
        _data = TransicionesCellView._data;
    }



    public void GradientID_Siguiente()
    {
        // Advances the index and wraps at the end of the list. With 4 gradient textures, ID 3 goes
        // back to 0.
        if (_data.Transicion.GradientTexture_ID < Canvas2D.GradientTextures.Count - 1)
        {
            _data.Transicion.GradientTexture_ID++;
        }
        else _data.Transicion.GradientTexture_ID = 0;

        UpdateData();
    }
    public void GradientID_Anterior()
    {
        // Stepping back from 0 wraps to the last index, Count - 1.
        if (_data.Transicion.GradientTexture_ID != 0)
        {
            _data.Transicion.GradientTexture_ID--;
        }
        else _data.Transicion.GradientTexture_ID = Canvas2D.GradientTextures.Count - 1;
        UpdateData();
    }

    public void RampTexture_Siguiente()
    {
        if (_data.Transicion.RampTexture_ID < Canvas2D.RampTextures.Count - 1)
        {
            _data.Transicion.RampTexture_ID++;
        }
        else _data.Transicion.RampTexture_ID = 0;

        UpdateData();
    }
    public void RampTexture_Anterior()
    {
        if (_data.Transicion.RampTexture_ID != 0)
        {
            _data.Transicion.RampTexture_ID--;
        }
        else _data.Transicion.RampTexture_ID = Canvas2D.RampTextures.Count - 1;
        UpdateData();
    }

    public void Thickness_Drag()
    {
        _data.Transicion.Thickness = Thickness.value;
        UpdateData();
    }

    public void UpdateData()
    {
        // FromDatatoView redraws the name, toggles and textures. OnSelected then flips the cell's
        // Enabled toggle and reports the cell through its selected delegate, so each edit also
        // toggles Enabled.
        TransicionesCellView.FromDatatoView();
        TransicionesCellView.OnSelected();
    }

    void Update()
    {
    }
}
