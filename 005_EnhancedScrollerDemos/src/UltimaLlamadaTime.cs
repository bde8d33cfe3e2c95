/*
 * Records an event type together with the unscaled time at which the record was created.
 */
using UnityEngine;

public class UltimaLlamadaTime
{
    public TipoEventoBasix Tipo;
    public float UltimallamadaTime;
    public UltimaLlamadaTime(TipoEventoBasix Tipo)
    {
        this.Tipo = Tipo;
        this.UltimallamadaTime = Time.unscaledTime;
    }
}
