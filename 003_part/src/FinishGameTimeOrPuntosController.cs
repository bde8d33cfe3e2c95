/*
 * Edits the combined condition that holds both a time limit (FinishTime) and a points target
 * (FinishPuntos). It uses the same divide-by-60 display, times-60 storage and Cancel guard as the
 * single-condition panels. All three fields are written back together before one change event is
 * raised.
 */
using UnityEngine;
using PorralCore;
using TMPro;
using Toggle = UnityEngine.UI.Toggle;



public class FinishGameTimeOrPuntosController : FinishGameBaseController

{
    public FinisGameTimeorPoints Data1;
    public TMP_InputField Minutos;
    public TMP_InputField Points;
    public Toggle PuntuacionesIndividuales;

    public override void Init(FinishGameBase_data FinishGameBase, FinishGameController Padre)
    {
        base.Init(FinishGameBase, Padre);

        Data1 = (FinisGameTimeorPoints)FinishGameBase;
        ToForm();
    }

    public override void ToForm()
    {
        Cancel = true;
        base.ToForm();
        // For example, 600 shows 10, while 30 is below 60 and shows 0.5 unrounded.
        if (Data1.FinishTime.Time >= 60)
        {
            Minutos.text = (Data1.FinishTime.Time / 60f).Round(0).ToString();
        }
        else
        {
            Minutos.text = (Data1.FinishTime.Time / 60f).ToString();
        }
        Points.text = Data1.FinishPuntos.PuntosObjetivo.ToString();
        PuntuacionesIndividuales.isOn = Data1.FinishPuntos.PuntuacionesIndividuales;
        Cancel = false;
    }




    public override void ToData()
    {
        if (!Cancel)
        {
            // Both nested objects are updated before base.ToData raises the change event, so
            // listeners see a consistent pair.
            Data1.FinishTime.Time = Minutos.text.ToFloat() * 60;
            Data1.FinishPuntos.PuntosObjetivo = Points.text.ToInt(0);
            Data1.FinishPuntos.PuntuacionesIndividuales = PuntuacionesIndividuales.isOn;
            base.ToData();
        }
    }
}
