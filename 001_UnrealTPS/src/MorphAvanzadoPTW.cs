/*
 * Produces a ping-pong value that sweeps from From to To over Tiempo seconds and back, scaled by
 * 100 for use as a morph value. Activo is true whenever Veces is nonzero; Update must be called
 * each frame and Init resets the timer. ToXML and FromXML store From, To, Veces and the raw
 * seconds.
 */
using System.Text;
using UnityEngine;

[System.Serializable]
public class MorphAvanzadoPTW
{
    public int Veces = 0;
    public float From = 0;
    public float To = 1;
    public EaseType TweenTypeFaceExpresion = EaseType.Linear;
    public float _Tiempo = 0;

    public float Tiempo
    {
        get => _Tiempo;
        // The setter divides by 1000, so assigning 500 stores 0.5 seconds; the getter returns
        // seconds.
        set => _Tiempo = value /1000;
    }
    private float tiempoActual = 0;
    private bool ida = true;
    private int vez = 0;

    public float valor = 0;

    private bool _Avanzado=false;

    public bool Activo
    {
        get { return Veces != 0; }
    }

    public bool Avanzado
    {
        get
        {
            return _Avanzado;
        }

        set
        {
            _Avanzado = value;
        }
    }


    public void Update()
    {
        tiempoActual += Time.deltaTime;
        // On passing Tiempo the direction flips and the timer restarts at zero, dropping any
        // excess frame time.
        if (tiempoActual > Tiempo)
        {
            ida = !ida;
            tiempoActual = 0;
        }
        var porcentaje = tiempoActual / Tiempo;
        if (ida)
        {
            // Example: From 0, To 1, Tiempo 0.5; at 0.25 s on the forward leg the value is 50, and
            // the return leg falls from 100 back to 0.
            valor = (From + (porcentaje * (To - From)))*100;
        }
        else
        {

            valor =( From + (  (1 - porcentaje) * (To - From)))*100;
            // An exact zero on the return leg becomes 0.01, so MorphPTW's setter, which attaches
            // only values above zero, keeps the morph attached.
            if (valor == 0)
            {
                valor = 0.01f;
            }
        }
    }

    public void Init()
    {
        vez = 0;
        tiempoActual = 0;
    }

    public MorphAvanzadoPTW Clone()
    {
        var MorphAvanzado = new MorphAvanzadoPTW();
        MorphAvanzado.Veces = Veces;
        MorphAvanzado.From = From;
        MorphAvanzado.To = To;
        MorphAvanzado._Tiempo = _Tiempo;
        // Runtime state (timer, direction, current value) is copied too, so a clone continues
        // mid-sweep.
        MorphAvanzado.tiempoActual = tiempoActual;
        MorphAvanzado.TweenTypeFaceExpresion = TweenTypeFaceExpresion;
        MorphAvanzado.ida = ida;
        MorphAvanzado.vez = vez;
        MorphAvanzado.valor = valor;
        MorphAvanzado.Avanzado=Avanzado;
        return MorphAvanzado;
    }
    internal StringBuilder ToXML()
    {
        var PTW = new PTW_XML();
        PTW.CrearNodo("V", Veces);
        PTW.CrearNodo("F", From);
        PTW.CrearNodo("To", To);
        PTW.CrearNodo("Ti", _Tiempo);
        return PTW.CrearNodoFinal("Mav", PTW.XML);
    }

    internal void FromXML(string xml)
    {
        var PTW = new PTW_XML(xml);
        Veces = PTW.ToINT(PTW.Nodo("V"));
        From = PTW.ToFloat(PTW.Nodo("F"));
        To = PTW.ToFloat(PTW.Nodo("To"));
        // _Tiempo is written directly, bypassing the setter, because ToXML stored it already in
        // seconds.
        _Tiempo = PTW.ToFloat(PTW.Nodo("Ti"));
        
    }
}
