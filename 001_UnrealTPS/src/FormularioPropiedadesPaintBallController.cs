/*
 * Binds a paint-ball minigame's options object to form widgets in both directions. Init takes the
 * options from the minigame and fills the ink dropdown before handing over to the base class.
 * ToForm copies the options into toggles, input fields and the dropdown, and ToData copies them
 * back. Cancel is raised while ToForm runs, so a ToData call made in that time writes nothing.
 * UpdateForm hides options that only matter when others are set.
 */
using SolvotoCore;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FormularioPropiedadesPaintBallController : PropiedadesMiniJuegoBaseController
{
    public OpcionesPaintBall OpcionesPaintBallData;
    public Dropdown TipoTinta;
    public Toggle EliminateAndReplay;
    public Toggle ReplayWithPointsofLossPlayer;
    public Toggle ScorebyPercentageofPaint;
    public Toggle StolenPointsToVictim;
    public Toggle StolenLifeToVictim;

    public TMP_InputField Balls;
    public TMP_InputField BallsPerSecond;
    public TMP_InputField ShotsToEliminate;
    public override void Init(MinijuegoBase minijuego)
    {
        // The cast throws InvalidCastException if the minigame holds a different options type. The
        // field is set before base.Init runs.
        OpcionesPaintBallData = (OpcionesPaintBall)minijuego.OpcionesMinijuegoData;
        CargarcomboTintas();
        base.Init(minijuego);
    }


    void CargarcomboTintas()
    {
        // Fills the dropdown only when it is empty, so calling Init again keeps the existing
        // options instead of adding a second copy.
        if (TipoTinta.options == null || TipoTinta.options.Count == 0)
        {
            List<Dropdown.OptionData> Lopciones = new List<Dropdown.OptionData>();
            List<OpcionesPaintBall.TipoTinta> TiposTintas = new List<OpcionesPaintBall.TipoTinta>().GetEnumList();
            for (int i = 0, tlista = TiposTintas.Count; i < tlista; i++)
            {
                // Each option holds the enum value as an int, and ToData casts the selected ID
                // back to TipoTinta.
                OptionDataPTW opcion = new OptionDataPTW(TiposTintas[i].DameDescripcion(), (int)TiposTintas[i]);
                Lopciones.Add(opcion);
            }
            TipoTinta.options = Lopciones;
        }
    }
    public void TipoTinta_Change()
    {

    }

    public override void ToForm()
    {
        try
        {
            // Any exception while filling the widgets is swallowed, and Cancel is cleared
            // afterwards in every case.
            Cancel = true;
            ScorebyPercentageofPaint.isOn = OpcionesPaintBallData.ScorebyPercentageofPaint;
            Balls.text = OpcionesPaintBallData.Balls.ToString();
            ShotsToEliminate.text = OpcionesPaintBallData.ShotsToEliminate.ToString();
            BallsPerSecond.text = OpcionesPaintBallData.BallsPerSecond.ToString();
            EliminateAndReplay.isOn = OpcionesPaintBallData.EliminateAndReplay;
            ReplayWithPointsofLossPlayer.isOn = OpcionesPaintBallData.ReplayWithPointsofLossPlayer;
            StolenPointsToVictim.isOn = OpcionesPaintBallData.StolenPointsToVictim;
            StolenLifeToVictim.isOn = OpcionesPaintBallData.StolenLifeToVictim;
            // Visibility is recomputed from the values just written, before the dropdown and base
            // fields are set.
            UpdateForm();
            TipoTinta.ValuebyID((int)OpcionesPaintBallData.Tinta);
            base.ToForm();
        }
        catch (System.Exception)
        {
        }
        Cancel = false;
    }
    public override void ToData()
    {
        if (!Cancel)
        {
            OpcionesPaintBallData.ScorebyPercentageofPaint = ScorebyPercentageofPaint.isOn;
            OpcionesPaintBallData.Balls = Balls.text.ToInt(0);
            // The remainder keeps the count between 0 and 254 before the byte cast, so 300 becomes
            // 45.
            OpcionesPaintBallData.ShotsToEliminate = (byte)(ShotsToEliminate.text.ToInt(0) % 255);
            OpcionesPaintBallData.BallsPerSecond = (byte)(BallsPerSecond.text.ToInt(0) % 255);
            OpcionesPaintBallData.EliminateAndReplay = EliminateAndReplay.isOn;
            OpcionesPaintBallData.ReplayWithPointsofLossPlayer = ReplayWithPointsofLossPlayer.isOn;
            OpcionesPaintBallData.StolenPointsToVictim = StolenPointsToVictim.isOn;
            OpcionesPaintBallData.StolenLifeToVictim = StolenLifeToVictim.isOn;
            OpcionesPaintBallData.Tinta = (OpcionesPaintBall.TipoTinta)TipoTinta.DameIDSeleccionado();
            base.ToData();
            UpdateForm();
        }

    }
    void UpdateForm()
    {
        // A value above zero in ShotsToEliminate shows EliminateAndReplay, and
        // ReplayWithPointsofLossPlayer is shown only while EliminateAndReplay is checked.
        EliminateAndReplay.gameObject.SetActive(ShotsToEliminate.text.ToINT() > 0);
        ReplayWithPointsofLossPlayer.gameObject.SetActive(EliminateAndReplay.isOn);
    }

    public override void SetFinishGameController(FinishGameController finishGameController)
    {
        base.SetFinishGameController(finishGameController);
    }
}
