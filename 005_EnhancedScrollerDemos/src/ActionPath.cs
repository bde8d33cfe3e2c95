#if false // second copy of TipoPropiedadObjeto; TipoPropiedadObjeto is built from 005_EnhancedScrollerDemos/src/UI_SixEasyRoadsEditor.cs
public enum TipoPropiedadObjeto
{
    bloom,
    HDRdescontrol,
    dyingParticulesSystemInicioFin
}
#endif

public class PropiedadAplicada
{
    public TipoPropiedadObjeto Tipo;
    public float Porcentaje;

    public PropiedadAplicada(TipoPropiedadObjeto tipo, float porcentaje)
    {
        Porcentaje = porcentaje;
        Tipo = tipo;
    }
}

    /// <summary>
    /// Links a path action to the scene percentage at which it fires.
    /// </summary>
    public class ActionPathActivo
    {
        public PathGameObject ActionPath;
        public float PorcentajeDisparo;

        public ActionPathActivo()
        {
            ActionPath = null;
            // -1 means no firing percentage is set, and Activo then always returns false.
            PorcentajeDisparo = -1;
        }

        public bool Activo(float Porcentaje)
        {
            if (ActionPath == null || (ActionPath!=null && ActionPath.Asset ==null))
            {
                return false;
            }

            // Firing needs a strictly greater percentage, so it is not active exactly at
            // PorcentajeDisparo.
            if (Porcentaje > PorcentajeDisparo && PorcentajeDisparo != -1)
            {
                return true;
            }

            return false;
        }

        public float Porcentaje_Escena_To_Porcentaje_PathAction(float PorcentajeEscena)
        {
            return PorcentajeEscena;
        }
    }
