using UnityEngine;

/// <summary>
/// Genera el tiempo medio de ejecución de uan función o varias secuenciales si llamamos varias veces 
/// Llamamos a Start antes y a End al final y obtenemos el tiempo promedio en los campos publicos:
/// TiempoPromedioSegundos y TiempoPromedioSegundosSTR
/// </summary>
public class TimeProfilePTW
{
    /// <summary>
    /// Ponemos a iniciar el Medidor en todos los frames nos da solo el tiempo de inicio del primer
    /// </summary>
    public void Start()
    {
        //Sino el frame se ha cambiado desde que se inicio la aplicación
        if (fotogramaActual != Time.frameCount)
        {
            //capturamos este frame
            fotogramaActual = Time.frameCount;
            //Inicio para calcular la duración de la función
            inicio = Time.realtimeSinceStartup;
            //Dejamos esto listo por sino es la primera vez que entramos en el frame
            duracion = 0;
        }
    }

    float fotogramaspromedio = 2;
    /// <summary>
    /// The argument is ignored and the divisor is always 1, so the average is the total time for
    /// the frame.
    /// </summary>
    public TimeProfilePTW(int fotogramaspromedio)
    {
        this.fotogramaspromedio = 1;
    }
    /// <summary>
    /// Paramos y hacemos la media
    /// </summary>
    public void End()
    {
        // Time is accumulated across every Start/End pair within one frame. Start resets the total
        // only when the frame changes.
        duracion += Time.realtimeSinceStartup - inicio;
        //Esto es paraque si varias secciones estamos ejecutandolas dentro de la misma función nos cuente las subsecciones
        inicio = Time.realtimeSinceStartup;

        // The total is converted to milliseconds. For example, 0.004 s over 1 frame gives "4.00
        // ms".
        TiempoPromedio_MS = (duracion / fotogramaspromedio) * 1000;
        TiempoPromedioSTR = TiempoPromedio_MS.ToString("0.00") + " ms";
    }

    float inicio;
    float duracion;

    /// <summary>
    /// Tiempo medio de ejecución tomado con varias llamadas a Start y End entre medias o una unica si solo paramos y hacemos la media por el otro campo del contruictor
    /// </summary>
    public float TiempoPromedio_MS;
    public string TiempoPromedioSTR;

    int fotograma = 0;
    int fotogramaActual = 0;

}
