/*
 * Edits one polygon point's segment type and heights through a dropdown and three sliders, keeping
 * the three heights summed to the wall height AltoMuros. ToForm copies the record into the
 * controls and fills default heights for doors and windows. ToData records an undo step, writes
 * the controls back to the record and rebuilds the mesh through the generator. The Cargando flag
 * makes the slider handlers and ToData return while controls are set from code, so those changes
 * do not loop back. Copy and paste carry the type and heights between points as XML.
 */
using System.Text;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SegmentWallController : MonoBehaviour
{
    public TMP_Dropdown Type;
    /// <summary>
    /// Update reads this record every frame, so it must be set before the component is active.
    /// </summary>
    public PuntoDataPoligono Punto;
    public PoligonGeneratorController PoligonoGenerator;
    public GameObject Panel;
    public SliderPTW ZonaSuperior;
    public SliderPTW Altura;
    public SliderPTW AlturaInferior;

    public bool Cargando;
    /// <summary>
    /// These two flags record which sliders the user has moved since this point was picked. The
    /// change handlers use them to choose which other slider takes up the difference.
    /// </summary>
    bool AlturaCambiada = false;
    bool ZonaSuperiorCambiada = false;
    public StringBuilder PuntoCopiaXML;

    /// <summary>
    /// The form is reloaded and the edit flags are cleared only when a different record is passed;
    /// reopening the same point keeps both.
    /// </summary>
    public void Init(PuntoDataPoligono PuntoDataPoligono)
    {
        if (Punto != PuntoDataPoligono)
        {
            Punto = PuntoDataPoligono;
            ToForm();
            AlturaCambiada = false;
            ZonaSuperiorCambiada = false;
        }

        Show();
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Copy_Click()
    {
        // Stores an XML snapshot; later edits to this point don't change what gets pasted.
        PuntoCopiaXML = Punto.ToXML();
    }

    public void Paste_Click()
    {
        if (PuntoCopiaXML == null)
            return;

        // Pasting takes the type and heights only. This point's own position is kept.
        Punto.PasteTipoSegmento(PuntoCopiaXML.ToString());
        ToForm();
        ToData();
    }

    void ToForm()
    {
        try
        {
            // Raised first, so the handlers fired by these assignments return immediately.
            Cargando = true;
            Panel.gameObject.SetActive(false);
            Type.value = (int)Punto.Tipo;
            switch (Punto.Tipo)
            {
                case TipoPuntoPoligono.Muro:
                    Panel.gameObject.SetActive(false);
                    break;
                case TipoPuntoPoligono.Puerta:
                    Panel.gameObject.SetActive(true);
                    ZonaSuperior.gameObject.SetActive(true);
                    Altura.gameObject.SetActive(true);
                    AlturaInferior.gameObject.SetActive(false);
                    //Si el tipo es puerta entonces siempre el alto es ZonaSuperior + Altura
                    if (Punto.ZonaSuperior == -1 || Punto.ZonaSuperior >= PoligonoGenerator.AltoMuros.Value)
                    {
                        if (Punto.ZonaSuperior >= PoligonoGenerator.AltoMuros.Value)
                        {
                            Punto.ZonaSuperior -= PoligonoGenerator.AltoMuros.Value * 0.1f;
                        }
                        else
                        {
                            // Door defaults with a wall height of 3: top zone 0.3, Altura 2.7,
                            // bottom 0. If the top zone is already at or above the wall height, it
                            // is only lowered by a tenth of the wall height, e.g. 3.2 becomes 2.9.
                            Punto.ZonaSuperior = PoligonoGenerator.AltoMuros.Value * 0.1f;
                            Punto.Altura = PoligonoGenerator.AltoMuros.Value - Punto.ZonaSuperior;
                            Punto.AlturaInferior = 0;

                        }
                    }
                    break;
                case TipoPuntoPoligono.Ventana:
                    Panel.gameObject.SetActive(true);
                    ZonaSuperior.gameObject.SetActive(true);
                    Altura.gameObject.SetActive(true);
                    AlturaInferior.gameObject.SetActive(true);

                    //si el tipo es ventana y no existen las zonas, entonces las debe crear
                    if (Punto.AlturaInferior == 0 || Punto.AlturaInferior == -1 || Punto.ZonaSuperior == -1 || Punto.ZonaSuperior >= PoligonoGenerator.AltoMuros.Value)
                    {
                        if (Punto.ZonaSuperior >= PoligonoGenerator.AltoMuros.Value)
                        {
                            Punto.ZonaSuperior -= PoligonoGenerator.AltoMuros.Value * 0.1f;
                        }
                        else
                        {
                            // Window defaults with a wall height of 3: top zone 0.3, bottom 0.3,
                            // opening 2.4.
                            Punto.ZonaSuperior = PoligonoGenerator.AltoMuros.Value * 0.1f;
                            Punto.AlturaInferior = PoligonoGenerator.AltoMuros.Value * 0.1f;
                            Punto.Altura = PoligonoGenerator.AltoMuros.Value - Punto.ZonaSuperior - Punto.AlturaInferior;
                        }

                    }
                    break;
                case TipoPuntoPoligono.Vacio:
                    break;
            }
            ZonaSuperior.value = Punto.ZonaSuperior;
            Altura.value = Punto.Altura;
            AlturaInferior.value = Punto.AlturaInferior;
        }
        catch (System.Exception)
        {

        }
        // Reset after the catch, so the flag clears even when filling the form throws.
        Cargando = false;
    }

    /// <summary>
    /// For doors and windows whose heights still need defaults, the defaults are filled in as in
    /// ToForm and the form is refreshed from the record. Otherwise the slider values are copied
    /// into the record. The mesh is rebuilt at the end for every type.
    /// </summary>
    public void ToData()
    {
        if (Cargando)
            return;

        // The undo entry is taken before the record changes, so it holds the previous state.
        PoligonoGenerator.AddUndo();

        Punto.Tipo = (TipoPuntoPoligono)Type.value;
        switch (Punto.Tipo)
        {
            case TipoPuntoPoligono.Muro:
                Panel.gameObject.SetActive(false);
                break;
            case TipoPuntoPoligono.Puerta:
                Panel.gameObject.SetActive(true);
                ZonaSuperior.gameObject.SetActive(true);
                Altura.gameObject.SetActive(true);
                AlturaInferior.gameObject.SetActive(false);

                if (Punto.ZonaSuperior == -1 || Punto.ZonaSuperior >= PoligonoGenerator.AltoMuros.Value)
                {
                    if (Punto.ZonaSuperior >= PoligonoGenerator.AltoMuros.Value)
                    {
                        Punto.ZonaSuperior -= PoligonoGenerator.AltoMuros.Value * 0.1f;
                    }
                    else
                    {
                        Punto.ZonaSuperior = PoligonoGenerator.AltoMuros.Value * 0.1f;
                        Punto.Altura = PoligonoGenerator.AltoMuros.Value - Punto.ZonaSuperior;
                        Punto.AlturaInferior = 0;
                    }

                    // ToForm pushes the defaults into the sliders while Cargando is raised, so no
                    // handler calls back into ToData.
                    ToForm();
                }
                else
                {
                    Punto.ZonaSuperior = ZonaSuperior.value;
                    Punto.Altura = Altura.value;
                    Punto.AlturaInferior = AlturaInferior.value;
                }
                break;
            case TipoPuntoPoligono.Ventana:
                Panel.gameObject.SetActive(true);
                ZonaSuperior.gameObject.SetActive(true);
                Altura.gameObject.SetActive(true);
                AlturaInferior.gameObject.SetActive(true);

                if (Punto.AlturaInferior == 0 || Punto.AlturaInferior == -1 || Punto.ZonaSuperior == -1 || Punto.ZonaSuperior >= PoligonoGenerator.AltoMuros.Value)
                {
                    if (Punto.ZonaSuperior >= PoligonoGenerator.AltoMuros.Value)
                    {
                        Punto.ZonaSuperior -= PoligonoGenerator.AltoMuros.Value * 0.1f;
                    }
                    else
                    {
                        Punto.ZonaSuperior = PoligonoGenerator.AltoMuros.Value * 0.1f;
                        Punto.AlturaInferior = PoligonoGenerator.AltoMuros.Value * 0.1f;
                        Punto.Altura = PoligonoGenerator.AltoMuros.Value - Punto.ZonaSuperior - Punto.AlturaInferior;
                    }
                    ToForm();
                }
                else
                {
                    Punto.ZonaSuperior = ZonaSuperior.value;
                    Punto.Altura = Altura.value;
                    Punto.AlturaInferior = AlturaInferior.value;
                }

                break;
            case TipoPuntoPoligono.Vacio:
                break;
        }

        PoligonoGenerator.ToPb_Object();
    }

    /// <summary>
    /// Altura takes the remainder when it has not been moved by hand and the remainder is positive:
    /// with wall height 3, top 0.5 and bottom 0.3, Altura becomes 2.2. Otherwise AlturaInferior
    /// takes the wall height minus the top and Altura, if that is positive.
    /// </summary>
    public void ZonaSuperior_Change()
    {
        if (Cargando)
            return;

        // The flag blocks the handlers that these slider writes would fire. It is lowered before
        // ToData, which would return early otherwise.
        Cargando = true;
        ZonaSuperiorCambiada = true;
        //si el alto es mayor a 0

        if (!AlturaCambiada && (PoligonoGenerator.AltoMuros.Value - (ZonaSuperior.value + AlturaInferior.value)) > 0)
        {
            Altura.value = PoligonoGenerator.AltoMuros.Value - (ZonaSuperior.value + AlturaInferior.value);
        }
        else
            if ((PoligonoGenerator.AltoMuros.Value - (ZonaSuperior.value + Altura.value)) > 0)
            {
                AlturaInferior.value = PoligonoGenerator.AltoMuros.Value - (ZonaSuperior.value + Altura.value);
            }

        Cargando = false;
        ToData();
    }

    /// <summary>
    /// For doors, or while the top zone has not been moved, ZonaSuperior takes the remainder: with
    /// wall height 3, Altura 2.1 and bottom 0, the top becomes 0.9. Otherwise AlturaInferior takes
    /// it.
    /// </summary>
    public void Altura_Change()
    {
        if (Cargando)
            return;

        Cargando = true;
        AlturaCambiada = true;
        if ((!ZonaSuperiorCambiada || Punto.Tipo == TipoPuntoPoligono.Puerta) && (PoligonoGenerator.AltoMuros.Value - (Altura.value + AlturaInferior.value)) > 0)
        {
            ZonaSuperior.value = PoligonoGenerator.AltoMuros.Value - (Altura.value + AlturaInferior.value);
        }
        else if ((PoligonoGenerator.AltoMuros.Value - (ZonaSuperior.value + Altura.value)) > 0)
        { AlturaInferior.value = PoligonoGenerator.AltoMuros.Value - (ZonaSuperior.value + Altura.value); }

        Cargando = false;
        ToData();
    }

    /// <summary>
    /// The top zone takes up the change. When Altura plus the bottom reaches the wall height,
    /// CancelChange is called on the bottom slider instead.
    /// </summary>
    public void AlturaInferior_Change()
    {
        if (Cargando)
            return;

        Cargando = true;
        if ((PoligonoGenerator.AltoMuros.Value - (Altura.value + AlturaInferior.value)) > 0)
        {
            ZonaSuperior.value = PoligonoGenerator.AltoMuros.Value - (Altura.value + AlturaInferior.value);
        }
        else
        {
            AlturaInferior.CancelChange();
        }
        Cargando = false;
        ToData();
    }

    /// <summary>
    /// For doors and windows, the slider limits follow the current wall height every frame.
    /// </summary>
    public void Update()
    {
        if (Punto.Tipo != TipoPuntoPoligono.Muro && Punto.Tipo != TipoPuntoPoligono.Vacio)
        {
            UpdateValoreMaximos();
        }
    }

    /// <summary>
    /// Each height slider ranges from 0 up to the wall height.
    /// </summary>
    void UpdateValoreMaximos()
    {
        float valor = PoligonoGenerator.AltoMuros.Value;
        ZonaSuperior.minValue = 0;
        ZonaSuperior.maxValue = valor;
        Altura.minValue = 0;
        Altura.maxValue = valor;
        AlturaInferior.minValue = 0;
        AlturaInferior.maxValue = valor;
    }
}
