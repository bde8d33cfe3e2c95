/*
 * Edits a time-limit finish condition. Time is shown divided by 60 in the Minutos field and
 * multiplied by 60 when stored, and Cancel guards the write-back while the form is filled.
 */
using UnityEngine;
using PorralCore;
using TMPro;



public class FinishGameTimeController : FinishGameBaseController

{
    public FinishGameTime Data1;
    public TMP_InputField Minutos;

    public override void Init(FinishGameBase_data FinishGameBase, FinishGameController Padre)
    {
        base.Init(FinishGameBase, Padre);

        Data1 = (FinishGameTime)FinishGameBase;
        ToForm();
    }

    public override void ToForm()
    {
        Cancel = true; 
        base.ToForm();
        // A value of 60 or more is shown rounded, so 120 shows 2. A smaller value keeps its
        // fraction, so 30 shows 0.5.
        if (Data1.Time >= 60)
        {
            Minutos.text = (Data1.Time / 60f).Round(0).ToString();
        }
        else
        {
            Minutos.text = (Data1.Time / 60f).ToString();
        }
        Cancel = false;


    }

    


    public override void ToData()
    {
        if (!Cancel)
        {
            // Entering 1.5 stores 90.
            Data1.Time = Minutos.text.ToFloat() * 60;
            base.ToData();
        }
    }
}
