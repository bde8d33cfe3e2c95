/*
 * Drives a needle gauge plus optional text readouts for a vehicle. Each UpdateRotation call, made
 * once per frame by VehicleController_PTW, rotates objectoToRotate about Z between stopangle and
 * topAngle by the speed fraction, shows the speed, advances a stopwatch and, when a Distancia text
 * exists, adds up the distance travelled. The vehicle reads DistanciaRecorrida_rawDelta to burn
 * fuel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VelocimetroPTW : MonoBehaviour
{
    Vector2 Resolucion = Vector2.zero;

    public Transform objectoToRotate;
    public float stopangle;
    public float topAngle;
    public Text VelocimetroDigital;
    public Text Cronometro;
    public Text Distancia;
    public float tiempo;

    internal float DistanciaRecorrida_raw;
    public float DistanciaRecorrida_rawDelta;

    public Vector2 AnchoredPosition;

    void Awake()
    {
        // Records the gauge's starting anchored position.
        AnchoredPosition = GetComponent<RectTransform>().anchoredPosition;
    }

    void Start()
    {
        UpdateResolucion();
    }

    void UpdateResolucion()
    {
    }

    public void ResetCronometro()
    {
        tiempo = 0;
    }
    public void UpdateRotation(VelocidadPTW ValorActual, VehicleController_PTW VP)
    {
        UpdateResolucion();
        if (objectoToRotate == null)
            return;

        // Absolute speed over the top speed; 30 of 120 gives 0.25, an angle a quarter of the way
        // from stopangle to topAngle. Mathf.Lerp clamps above 1, so overspeed pins the needle at
        // topAngle.
        float pct = ( (ValorActual.Velocidad < 0)? -ValorActual.Velocidad : ValorActual.Velocidad) / ValorActual.Velocidad_MAX_Raw;
        float angle = Mathf.Lerp(stopangle, topAngle, pct);
        objectoToRotate.transform.localEulerAngles = new Vector3(objectoToRotate.transform.localEulerAngles.x, objectoToRotate.transform.localEulerAngles.y, angle);

        if (VelocimetroDigital)
        {
            VelocimetroDigital.text = ValorActual.Velocidad.ToString("0.00");
        }
        // The stopwatch advances on every call, even when there is no Cronometro text.
        tiempo = tiempo + Time.deltaTime;
        if (Cronometro)
        {
            UpdateCronometro(tiempo);
        }
        if (Distancia)
        {
            UpdateDistancia(VP);
        }
    }

    public void UpdateDistancia(VehicleController_PTW VP)
    {
        // This frame's distance is absolute speed times frame time, so 20 × 0.02 adds 0.4. Without
        // a Distancia text this never runs, and the delta keeps its last value.
        DistanciaRecorrida_rawDelta = Time.deltaTime * ((VP.speed < 0) ? -VP.speed : VP.speed );
        DistanciaRecorrida_raw += DistanciaRecorrida_rawDelta;

        // Below 1000 the total shows with one decimal and "m."; from 1000 upward it shows in
        // thousandths with two decimals and "Km.", so 1500 shows 1.50.
        if (DistanciaRecorrida_raw < 1000)
        {
            Distancia.text = string.Format("{0,2:0.0} m.", DistanciaRecorrida_raw);
        }
        else
        {
            Distancia.text = string.Format("{0,2:0.00} Km.", (DistanciaRecorrida_raw * 0.001f));
        }
    }
    public void UpdateCronometro(float miliseconds)
    {
        // The argument is read as seconds, so 65.25 renders as 01:05:250. Only the Minutes field
        // is shown, so 3700 renders as 01:40:000.
        TimeSpan timespan = TimeSpan.FromSeconds(miliseconds);
        string textoCronometro = string.Format("{0:D2}:{1:D2}:{2:D3}", new object[]
        {
            timespan.Minutes,
            timespan.Seconds,
            timespan.Milliseconds
        });
        Cronometro.text = textoCronometro;
    }
}
