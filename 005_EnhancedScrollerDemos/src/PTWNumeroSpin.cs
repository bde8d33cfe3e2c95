/*
 * Moves Valor between desde and hasta at one unit per second of Time.deltaTime on each Update
 * call. With PingPong it clamps at the bound it crossed and reverses; without it, it jumps back to
 * desde and climbs again.
 */
using UnityEngine;

internal class PTWNumeroSpin
{
    float desde;
    float hasta;
    public float Valor;


    bool PingPong = true;
    int Sentido=1;




    public PTWNumeroSpin(float Desde, float Hasta, bool PingPong)
    {
        desde =Desde;
        hasta = Hasta;
        this.PingPong = PingPong;
        Valor = desde;
    }


    public float Update()
    {
        
        Valor += Time.deltaTime * Sentido;
        // Example with a range of 0 to 1: Valor 0.98 plus 0.05 gives 1.03, so with PingPong it
        // becomes 1 and heads down, and without PingPong it becomes 0.
        if (Valor < desde || Valor > hasta)
        {
            if (PingPong)
            {
                Sentido = Sentido * -1;
                if (Valor > hasta)
                {
                    Valor = hasta;
                }
                else
                {
                    Valor = desde;
                }
            }
            else
            {
                Sentido = 1;
                Valor = desde;
            }
        }
        return Valor;
    }


}
