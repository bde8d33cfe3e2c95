/*
 * Edits a points-target finish condition. Init casts the data to FinishGamePuntos and fills the
 * input and the toggle, and ToData copies them back before raising the change event. Cancel is
 * raised while ToForm runs, so change callbacks fired by setting text and isOn do not write
 * half-filled values back.
 */
using UnityEngine;
using PorralCore;
using TMPro;
using Toggle = UnityEngine.UI.Toggle;


public class FinishGamePuntosController : FinishGameBaseController
{
    public FinishGamePuntos Data1;
    public TMP_InputField Points;
    public Toggle PuntuacionesIndividuales;

    public override void Init(FinishGameBase_data FinishGameBase, FinishGameController Padre)
    {
        base.Init(FinishGameBase, Padre);

        // The cast throws unless the data is a FinishGamePuntos, which FinishGameController
        // guarantees by choosing the prefab from Tipo.
        Data1 = (FinishGamePuntos)FinishGameBase;
        ToForm();
    }

    public override void ToForm()
    {
        Cancel = true;
        base.ToForm();

        Points.text = Data1.PuntosObjetivo.ToString();
        PuntuacionesIndividuales.isOn = Data1.PuntuacionesIndividuales;
        Cancel = false;

    }
    public override void ToData()
    {
        if (!Cancel)
        {
            Data1.PuntosObjetivo = Points.text.ToInt(0);
            Data1.PuntuacionesIndividuales = PuntuacionesIndividuales.isOn;
            base.ToData();

        }
    }

}
