/*
 * Shows a time variable from the parent BasixObject as a clock, hours:minutes:seconds, with
 * optional milliseconds. Each frame Update reads the variable by IDvariable and formats it with
 * Tiempo.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CronometroController : MonoBehaviour
{
    private bool ver2puntos = true;
    Text Label;
    public BasixObject BasixObject;
    public bool MostarMilisegundos;
    public long IDvariable = 170313173131206;
    private float segundos0;
    // Start is called before the first frame update
    void Start()
    {
        Label = GetComponent<Text>();
        BasixObject = GetComponentInParent<BasixObject>();
        // Sets the first blink phase; Update then stores the current time after each format, so
        // Tiempo sees last frame's time.
        segundos0 = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        double VarTiempo;
        BasixObject.DameVariable(IDvariable, out VarTiempo);
        Label.text = Tiempo(VarTiempo); 
        segundos0 = Time.realtimeSinceStartup;
    }

    public string Tiempo(double Segundos)
    {
        // For example, 3725.5 seconds gives 01:02:05, or 01:02:05:500 with milliseconds; whole
        // days are not shown.
        TimeSpan interval = TimeSpan.FromSeconds(Segundos);

        string dosPuntos = ":";
        int Sec = interval.Seconds;

        // The fractional second picks the separator: 12.7 gives ":" and 12.3 gives a space, so it
        // blinks once per second.
        if ((segundos0 - Math.Truncate(segundos0)) > 0.5f)
        {
            dosPuntos = ":";
            segundos0 = Sec;
        }
        else
        {
            dosPuntos = " ";
        }
        var strBuilder = new System.Text.StringBuilder();
        

        strBuilder.Append(interval.Hours.ToString("00")).Append(dosPuntos).Append(interval.Minutes.ToString("00")).Append(dosPuntos).Append(Sec.ToString("00"));

        if (MostarMilisegundos) strBuilder.Append(dosPuntos).Append(interval.Milliseconds.ToString("000"));

        return strBuilder.ToString();
    }
}
