/*
 * Edits the UV settings, texture group, colour and material of the faces selected across several
 * polygon controllers. ToForm pools their selected faces, loads the first face's UV values into
 * the form and ticks the panels of the faces' groups. CargandoDatos is set meanwhile so that ToUV
 * ignores changes made during loading. ToUV writes the form values to every pooled face and
 * refreshes each controller. Colour picker handlers stay attached from Color_click until
 * ColorHide. Update drops controllers that have no selected faces and hides the panel when none
 * remain.
 */
using PorralCore;
using System.Collections.Generic;
using UIWidgets;
using GPUInstancer;
using UnityEngine;
using ProBuilder2.Common;
using UnityEngine.UI;

public class UVs_Controller : MonoBehaviour
{
    public ColorPicker ColorPicker;

    /// <summary>
    /// A toggle's position in this list is the texture group number that a face's elementGroup
    /// refers to.
    /// </summary>
    public List<Toggle> PanelesUV= new List<Toggle>();

    public GameObject CambiarMaterialBoton;
    public PanelMaterialesController PanelMaterialesController;

    public RangeSliderFloat Rotacion;

    public SpinnerFloat ScaleX;
    public SpinnerFloat ScaleY;
    public SpinnerFloat OffsetX;
    public SpinnerFloat OffsetY;
    public Vector2 localPivot;

    public List<Material> PaintersUVs = new List<Material>();

    /// <summary>
    /// All selected faces from all controllers. It must exist before ToForm, which clears it and
    /// then refills it.
    /// </summary>
    public List<ProBuilder2.Common.pb_Face> Faces;

    /// <summary>
    /// Null until ToForm stores the caller's list; Update's catch absorbs the failure before then.
    /// </summary>
    List<DrawPoligonPTW_Controller> DrawPoligonPTW;

    public Image Color;

    bool CargandoDatos;// Mientras estamos cargando, no trabajas datos.


    //
    // Eventos
    //
    public void Awake()
    {
       
        // Hands the list to a static field of pb_ObjectExtensions when the component wakes.
        pb_ObjectExtensions.PaintersUVs = PaintersUVs;
    }

    public void Color_click()
    {
       

        ColorPicker.Init(Color.color);

        // The handlers remain attached until ColorHide detaches them on OK or cancel.
        AssociarEventosColorPicker(true);
    }


    #region Eventos Picker
    public void AssociarEventosColorPicker(bool Value)
    {
        if (Value)
        { 
            ColorPicker.ColorChange += ColorPicker_ColorChange;
            ColorPicker.CancelColor += ColorPicker_CancelColor;
            ColorPicker.OKColor += ColorPicker_OKColor;
        }
        else
        {
            ColorPicker.ColorChange -= ColorPicker_ColorChange;
            ColorPicker.CancelColor -= ColorPicker_CancelColor;
            ColorPicker.OKColor -=ColorPicker_OKColor;
        }
    }
    #endregion

    private void Update()
    {
        try
        {
            // Count is read on each pass, so removal cannot overrun the list. Removal shifts the
            // later entries down, so an entry moved into slot i is checked on a later frame. The
            // list is the one passed to ToForm, so the caller sees removals too.
            for (int i = 0; i < DrawPoligonPTW.Count; i++)
            {
                if (DrawPoligonPTW[i].CarasSeleccionadas.Count == 0)
                {
                    DrawPoligonPTW.RemoveAt(i);
                }
            }

            if (DrawPoligonPTW.Count == 0)
            {
                this.Hide();
            }
        }
        catch (System.Exception )
        {            
        }
    }

    void ColorPicker_ColorChange(Color AntiguoColor)
    {
        // Live preview: each picker change is applied to the swatch and to the faces.
        Color.color = AntiguoColor;
        ToMaterialColor();
    }

    void ColorPicker_OKColor(Color AntiguoColor, Color NuevoColor)
    {
        
        // The new colour is applied and added to the picker's painting colours only when it
        // differs from the old one; the picker closes in both cases.
        if (AntiguoColor != NuevoColor)
        {
            Color.color = NuevoColor;
            ToMaterialColor();

          ColorPicker.AddColorSeleccionadoParaPintar(Color.color);
        }
        ColorHide();
    }

    void ColorPicker_CancelColor(Color AntiguoColor)
    {
        // Cancelling pushes the original colour back to the faces.
        Color.color = AntiguoColor;
        ToMaterialColor();
        ColorHide();
    }

    void ToMaterialColor()
    {
        // The count is captured once in i before the loop.
        for (int i = DrawPoligonPTW.Count, a = 0; a < i; a++)
        {
            DrawPoligonPTW[a].CarasSeleccionadasAplicarColorAsuMaterialData(Color.color);
        }

        ToUV();
    }

    public void ColorHide()
    {
        ColorPicker.Hide();
        AssociarEventosColorPicker(false); 
    }

    //
    // Funciones
    //
    public void Init(List<DrawPoligonPTW_Controller> DrawPoligonPTW)
    {
        ToForm(DrawPoligonPTW);
    }

    public void ToForm(List<DrawPoligonPTW_Controller> DrawPoligonPTW)
    {
        // Desmarcamos los paneles
        var poligonosSeleccionados = PanelesUV.Count;
        for (int p = 0; p < poligonosSeleccionados; p++)
        {
            // All panels are cleared first so that only the groups of the new faces end up ticked.
            PanelesUV[p].isOn = false;
        }

        // Comienza la carga de datos
        CargandoDatos = true;

        Faces.Clear();
        var cts = DrawPoligonPTW.Count;
        for (int i = 0; i < cts; i++)
        {
            Faces.AddRange(DrawPoligonPTW[i].CarasSeleccionadas);
        }

        this.DrawPoligonPTW = DrawPoligonPTW;


        // Volcamos los datos en el formulario
        if (Faces.Count > 0)
        {
            // Only the first face's values are shown, and the next ToUV writes them to every
            // pooled face.
            Rotacion.ValueMax = Faces[0].uv.rotation;
            ScaleX.Value = Faces[0].uv.scale.x;
            ScaleY.Value = Faces[0].uv.scale.y;
            OffsetX.Value = Faces[0].uv.offset.x;
            OffsetY.Value = Faces[0].uv.offset.y;
            localPivot = Faces[0].uv.localPivot;
        }

        var cp = Faces.Count;
        // Marcamos los paneles que toque
        for (int cf = 0; cf < cp; cf++)
        {
            // -1 means no group; any other value indexes PanelesUV directly, so it must be below
            // the panel count.
            if (Faces[cf].elementGroup != -1)
            {
                PanelesUV[Faces[cf].elementGroup].isOn = true;
            }
        }

        CambiarMaterialBoton.SetActive(Faces.Count>0);

        // Fin carga de datos
        CargandoDatos = false;
    }

    public void PonerRotacion(float Value)
    {
        Rotacion.ValueMax = Value;
    }
    public void ToUV()
    {
        // Stops control changes made while ToForm fills the form from being written back to the
        // faces.
        if (CargandoDatos)
        { 
            return;
        }
            
        var cp = Faces.Count;
        for (int i = 0; i < cp; i++)
        {
            pb_UV uv = Faces[i].uv;

            uv.rotation = Rotacion.ValueMax;
            uv.scale.x = ScaleX.Value;
            uv.scale.y = ScaleY.Value;
            uv.offset.x = OffsetX.Value;
            uv.offset.y = OffsetY.Value;
            uv.localPivot = localPivot;
           
        }


        var ccp = DrawPoligonPTW.Count;
        for (int a = 0; a < ccp; a++)
        {
           DrawPoligonPTW[a].RefreshNew();
        }
    }

    //
    // Panel Paletas
    //
    public void PanelUV_Click(Toggle Toggle)
    {
        // Works like a radio group: the clicked toggle's index becomes the group of all faces, and
        // the other toggles are unticked. If the toggle is not in the list, all toggles are
        // unticked and the groups stay as they are.
        var count = PanelesUV.Count;
        for (int i = 0; i < count; i++)
        {
            if (PanelesUV[i] == Toggle)
            {
                SetFacesTextureGroup(i);
            }
            else
            {
                PanelesUV[i].isOn = false;
            }
        }
    }

    public void ClearTextureGroup()
    {
        // -1 is the value that ToForm treats as having no group.
        SetFacesTextureGroup(-1);
    }
    public void CambiarMaterial_Click()
    {
        this.PanelMaterialesController.Show();

        // Both handlers are removed when the panel raises Descargado; the selection handler also
        // removes itself after one pick.
        this.PanelMaterialesController.MaterialSeleccionadoEvent += PanelMaterialesController_MaterialSeleccionadoEvent;
        this.PanelMaterialesController.Descargado += PanelMaterialesController_Descargado;
    }

    private void PanelMaterialesController_Descargado()
    {
        this.PanelMaterialesController.MaterialSeleccionadoEvent -= PanelMaterialesController_MaterialSeleccionadoEvent;
        this.PanelMaterialesController.Descargado -= PanelMaterialesController_Descargado;
    }

    void PanelMaterialesController_MaterialSeleccionadoEvent(MaterialItemData Material)
    {               

        helperPTW.CintaMain_MeshEditor.PanelMaterialesController_MaterialSeleccionadoEvent(Material);

        PanelMaterialesController.MaterialSeleccionadoEvent -= PanelMaterialesController_MaterialSeleccionadoEvent;
        PanelMaterialesController.Hide();
    }

    public void SetFacesTextureGroup(int index)
    {
       
        var cp = Faces.Count;
        for (int i = 0; i < cp; i++)
        {
            Faces[i].elementGroup = index;
        }

        var cd = DrawPoligonPTW.Count;
        for (int i = 0; i < cd; i++)
        {
            // Each controller receives the whole pooled face list, not just its own faces.
            DrawPoligonPTW[i].RefreshUV_CarasConMateriales(Faces);
        }
    }

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }
    internal void Show()
    {
        // Show does nothing while no controller is kept. Its caller runs Init first.
        if (DrawPoligonPTW.Count > 0)
        {
            this.gameObject.SetActive(true);
        }
        
    }
}
