/// <summary>
/// Tracks one object property type for triggering: the last percentage it was evaluated from and
/// whether it is inside its segment. Ejecutar becomes true when the segment has changed or Dirty is
/// set.
/// </summary>
public struct PropiedadTrigger 
{
        public TipoPropiedadObjeto TipoPropiedad;
        public float UltimoFromPorcentaje;
        public bool EnSuSegmento;
        public bool CambiadoSegmento;
        public bool Dirty;

        public bool Ejecutar
        {
                get
                {
                        return CambiadoSegmento || Dirty;
                }
        }
        public PropiedadTrigger(TipoPropiedadObjeto TipoPropiedad, float ultimoUltimoFromPorcentaje, bool EnSuSegmento,
                bool CambiadoCambiadoSegmento, bool Dirty)
        {
                this.TipoPropiedad = TipoPropiedad;
                UltimoFromPorcentaje = ultimoUltimoFromPorcentaje;
                CambiadoSegmento = CambiadoCambiadoSegmento;
                this.Dirty = Dirty;
                this.EnSuSegmento = EnSuSegmento;
        }
}
