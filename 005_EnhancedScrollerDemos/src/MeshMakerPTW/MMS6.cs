/*
 * Six keeps an id, a name, an order, a timing mode and a list of PathGameObject, and it owns a
 * SixMontajesEscena. Its Duracion reads and writes the active MontajeEscena, so it is not stored
 * on Six itself. ToXML and FromXML turn this state and the montajes into nested XML nodes.
 * PathAsincrono moves one PathGameObject along a linear PTWZoom, forward toward 1 or inverse
 * toward 0. Each Update advances the zoom and, while running, refreshes the path and raises
 * Ejecutado. When the zoom reports TerminadoTotal it switches to Terminado and raises
 * EjecucionTerminada; Reinit rebuilds the zoom and restarts it.
 */
using System;
using System.Collections.Generic;
using PorralCore;
namespace MeshMakerPTW
{
    [Serializable]
    public class Six
    {
        public System.Int64 SixID = 0;
        private string _Nombre = "SIX 1";
        public float _duracion = 6;
        public TimingSixType Timing = TimingSixType.RealTime;
        public int Order = 0;
        public List<PathGameObject> Paths = new List<PathGameObject>();

        public string Nombre { get => _Nombre; set => _Nombre = value; }
        /// <summary>
        /// The _duracion field plays no part here: when no montaje has been set, reads and writes
        /// go to SixMontajes.DameMontaje(0).
        /// </summary>
        public float Duracion { get => SixMontajeActivo.Duracion; set => SixMontajeActivo.Duracion = value; }

        /// <summary>
        /// Returns the largest duracion in Paths, with 6 as the fallback when the list is empty or
        /// every value is negative. For durations 2 and 4.5 it returns 4.5, and for an empty list
        /// it returns 6. A lone 0 stays 0 because only values below zero are replaced.
        /// </summary>
        private float PathMaslargo()
        {
            float duracion = float.MinValue;
            for (int i = 0, l = Paths.Count; i < l; i++)
            {
                if (Paths[i].duracion> duracion)
                {
                    duracion = Paths[i].duracion;
                }
            }
            if (duracion < 0) duracion = 6f;
            return duracion;
        }

        public SixMontajesEscena SixMontajes = null;

        /// <summary>
        /// Assigning Nombre here replaces the "SIX 1" initializer with "Six 1". Creating
        /// SixMontajes at this point means Dispose, ToXML and the Duracion fallback always have an
        /// instance to work on.
        /// </summary>
        public Six()
        {
            Nombre = "Six 1";

            SixMontajes = new SixMontajesEscena();

        }

        /// <summary>
        /// Only the montajes are disposed, and Paths is left as it is.
        /// </summary>
        public void Dispose()
        {
            SixMontajes.Dispose();
        }

        MontajeEscena _SixMontajeActivo = null;
        /// <summary>
        /// A null backing field means fallback: the getter then calls DameMontaje(0) on every read.
        /// Setting the property to null brings that fallback back.
        /// </summary>
        public MontajeEscena SixMontajeActivo
        {
            get
            {
                if (_SixMontajeActivo == null)
                {
                    return SixMontajes.DameMontaje(0);
                }
                else
                {
                    return _SixMontajeActivo;
                }
            }
            set
            {
                _SixMontajeActivo = value;
            }
        }

        /// <summary>
        /// Writes the tags ID, N--T, O, D and Tm in that order, which FromXML reads by name. Timing
        /// is stored as an int. The montajes XML is appended inside the same "Six" wrapper node,
        /// and Paths is not serialised.
        /// </summary>
        public System.Text.StringBuilder ToXML()
        {
            PTW_XML info = new PTW_XML();
            info.CrearNodo("ID", SixID, true);
            info.CrearNodo("N--T", Nombre, true);
            info.CrearNodo("O", Order, true);
            info.CrearNodo("D", Duracion, true);
            info.CrearNodo("Tm", (int)Timing, true);
            info.XML.Append(SixMontajes.ToXML());
            return info.CrearNodoFinal("Six", info.XML);
        }
        public void FromXML(string xml)
        {
            // Only the empty string is skipped, and it leaves every field unchanged.
            if (xml != "")
            {
                PTW_XML info = new PTW_XML(xml);

                SixID = info.Nodo("ID").ToLong();
                Nombre = info.Nodo("N--T").ToString();
                Order = info.Nodo("O").ToINT();
                // This runs before SixMontajes.FromXML, so the value goes to whichever montaje
                // SixMontajeActivo resolves to at this moment.
                Duracion = info.Nodo("D").ToFloat();
                Timing = (TimingSixType)info.Nodo("Tm").ToINT();

                SixMontajes.FromXML(info.Nodo("MontajesEscena", "", ""));

            }
        }

        /// <summary>
        /// Null is ignored, and the same path can be added more than once.
        /// </summary>
        internal void PathsAdd(PathGameObject pathGameObject)
        {
            if (pathGameObject != null)
                Paths.Add(pathGameObject);
        }

        /// <summary>
        /// List.Remove takes out only the first matching entry and does nothing if the path is
        /// absent.
        /// </summary>
        internal void PathsRemove(PathGameObject pathGameObject)
        {
            Paths.Remove(pathGameObject);
        }

        internal void BorrarCamara(CinemachinePTW camara)
        {
            SixMontajes.BorrarCamara(camara);
        }
    }

    /// <summary>
    /// Create one per animation run, then call Update once per frame. Stop, Reinit and Dispose
    /// change what later Update calls do.
    /// </summary>
    public class PathAsincrono
    {

        public PathGameObject Path;
        public event FloatDeletage Ejecutado;
        public event nada EjecucionTerminada;
        public bool inverseAnimation;
        public int times;
        public bool pingPong;
        public float time;
        public bool anularTraslacion;
        public bool ejecutaryMatener;
        public bool EjecutadoFromBasix { get; internal set; }
        public VM_PTW vM_PTW;

        public PorralCore.PTWZoom PTWZoom = null;
        /// <summary>
        /// The fields ending in 0 keep the arguments of the last Reinit(...) call. The constructors
        /// never fill them, so calling Reinit() before any Reinit(...) uses these initial zero or
        /// false values.
        /// </summary>
        public float PorcentajeinicioAnimacion0 = 0;
        public bool inverseAnimation0 = false;
        public int times0 = 0;
        public bool pingPong0 = false;
        public float time0 = 0;
        public bool anularTraslacion0 = false;
        public bool ejecutaryMantener0 = false;
        public bool EjecutadoFromBasix0 = false;
        public EstadoPathAsincrono EstadoPathAsincrono;

        public PathAsincrono(PathGameObject PathActivo, float PorcentajeinicioAnimacion, bool inverseAnimation, int times, bool pingPong, float time, bool anularTraslacion, bool ejecutaryMantener, VM_PTW vM_PTW, bool EjecutadoFromBasix)
        {
            PathAsincronoINT(PathActivo, PorcentajeinicioAnimacion, inverseAnimation, times, pingPong, time, anularTraslacion, ejecutaryMantener, vM_PTW, EjecutadoFromBasix);
        }
        /// <summary>
        /// The field initializer has already run, so PorcentajeinicioAnimacion0 is 0 here and the
        /// animation starts from 0.
        /// </summary>
        public PathAsincrono(PathGameObject PathActivo, bool inverseAnimation, int times, bool pingPong, float time, bool anularTraslacion, bool ejecutaryMantener, VM_PTW vM_PTW, bool EjecutadoFromBasix)
        {
            PathAsincronoINT(PathActivo, PorcentajeinicioAnimacion0, inverseAnimation, times, pingPong, time, anularTraslacion, ejecutaryMantener, vM_PTW, EjecutadoFromBasix);
        }

        public void Reinit()
        {
            // The time comes from Path.duracion, not from the stored time0.
            Reinit(PorcentajeinicioAnimacion0, inverseAnimation0, times0, pingPong0, Path.duracion, anularTraslacion0, ejecutaryMantener0, EjecutadoFromBasix0);
        }

        /// <summary>
        /// Each argument is copied both into the saved 0 field and into its live field. vM_PTW is
        /// left unchanged.
        /// </summary>
        public void Reinit(float PorcentajeinicioAnimacion, bool inverseAnimation, int times, bool pingPong, float time, bool anularTraslacion, bool ejecutaryMantener, bool EjecutadoFromBasix)
        {
            this.PorcentajeinicioAnimacion0 = PorcentajeinicioAnimacion;
            this.inverseAnimation0 = inverseAnimation;
            this.times0 = times;
            this.pingPong0 = pingPong;
            this.time0 = time;
            this.anularTraslacion0 = anularTraslacion;
            this.ejecutaryMantener0 = ejecutaryMantener;
            this.EjecutadoFromBasix0 = EjecutadoFromBasix;
            this.inverseAnimation = inverseAnimation;
            this.times = times;
            this.pingPong = pingPong;
            this.time = time;
            this.anularTraslacion = anularTraslacion;
            this.ejecutaryMatener = ejecutaryMantener;
            this.EjecutadoFromBasix = EjecutadoFromBasix;

            if (!inverseAnimation)
            {

                // The time is cut down to the part of the range still left. With time 10 and a
                // start of 0.25, the zoom runs from 0.25 to 1 over 7.5.
                time *= (1 - PorcentajeinicioAnimacion);
                PTWZoom = null;
                PTWZoom = new PorralCore.PTWZoom(PorcentajeinicioAnimacion, 1f, time, EaseType.Linear, pingPong, times);
            }
            else
            {
                // The inverse branch ignores the passed start and resumes from the current zoom
                // value, or from 1 when that value is 0 or lower. It needs an existing PTWZoom,
                // and Dispose sets it to null. With Valor 0.6 and time 10, the zoom runs from 0.6
                // to 0 over 6.
                PorcentajeinicioAnimacion = PTWZoom.Valor > 0 ? PTWZoom.Valor : 1f;
                time *= (PorcentajeinicioAnimacion);
                PTWZoom = null;
                PTWZoom = new PorralCore.PTWZoom(PorcentajeinicioAnimacion, 0, time, EaseType.Linear, pingPong, times);

            }
            // This moves a run that is Parado or Terminado back into the state in which Update
            // refreshes the path.
            EstadoPathAsincrono = EstadoPathAsincrono.Ejecutandose;
        }
       
        /// <summary>
        /// Links the path back to this instance, so PathActivo must not be null. Unlike Reinit, the
        /// inverse branch uses the passed start: with 0.4 and time 10, the zoom goes from 0.4 to 0
        /// over 4. The saved 0 fields are not touched.
        /// </summary>
        public void PathAsincronoINT(PathGameObject PathActivo, float PorcentajeinicioAnimacion, bool inverseAnimation, int times, bool pingPong, float time, bool anularTraslacion, bool ejecutaryMantener, VM_PTW vM_PTW, bool EjecutadoFromBasix)
        {

            Path = PathActivo;
            PathActivo.PathAsincronoEjecutandose = this;
            this.inverseAnimation = inverseAnimation;
            this.times = times;
            this.pingPong = pingPong;
            this.time = time;
            this.anularTraslacion = anularTraslacion;
            this.ejecutaryMatener = ejecutaryMantener;
            this.EjecutadoFromBasix = EjecutadoFromBasix;
            this.vM_PTW = vM_PTW;

            if (!inverseAnimation)
            {
                time *= (1 - PorcentajeinicioAnimacion);
                PTWZoom = new PorralCore.PTWZoom(PorcentajeinicioAnimacion, 1f, time, EaseType.Linear, pingPong, times);
            }
            else
            {
                time *= (PorcentajeinicioAnimacion);
                PTWZoom = new PorralCore.PTWZoom(PorcentajeinicioAnimacion, 0, time, EaseType.Linear, pingPong, times);

            }
            EstadoPathAsincrono = EstadoPathAsincrono.Ejecutandose;
        }

        /// <summary>
        /// Ejecutado passes PTWZoom.Valor through this delegate.
        /// </summary>
        public delegate void FloatDeletage(float valor);
        public delegate void nada();

        

        /// <summary>
        /// The zoom advances even when the run is Parado. Both branches run the same switch, and
        /// only the else branch first checks TerminadoTotal. Once a run is Terminado, every later
        /// Update raises EjecucionTerminada again until Reinit.
        /// </summary>
        public void Update()
        {
            bool cumplido = PTWZoom.Update();
            if ( cumplido)
            {
                switch (EstadoPathAsincrono)
                {
                    case EstadoPathAsincrono.Normal:
                        break;
                    case EstadoPathAsincrono.Ejecutandose:
                        // The asset flag is set again on every running tick, and it is cleared
                        // when the run is finished.
                        Path.Asset.EjecutandoPathAsincrono = true;
                        Path.Refresh(PTWZoom.Valor);
                        Ejecutado?.Invoke(PTWZoom.Valor);
                        break;
                    case EstadoPathAsincrono.Terminado:
                        Path.Asset.EjecutandoPathAsincrono = false;
                        EjecucionTerminada?.Invoke();
                        break;
                    case EstadoPathAsincrono.Parado:
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // This check does not look at the state, so a stopped run also becomes Terminado
                // once its zoom completes.
                if (PTWZoom.TerminadoTotal)
                {
                    EstadoPathAsincrono = EstadoPathAsincrono.Terminado;
                    Path.Asset.EjecutandoPathAsincrono = false;
                }
                switch (EstadoPathAsincrono)
                {
                    case EstadoPathAsincrono.Normal:
                        break;
                    case EstadoPathAsincrono.Ejecutandose:
                        Path.Asset.EjecutandoPathAsincrono = true;
                        Path.Refresh(PTWZoom.Valor);
                        Ejecutado?.Invoke(PTWZoom.Valor);
                        break;
                    case EstadoPathAsincrono.Terminado:
                        Path.Asset.EjecutandoPathAsincrono = false;
                        EjecucionTerminada?.Invoke();
                        break;
                    case EstadoPathAsincrono.Parado:
                        break;
                    default:
                        break;
                }
            }

            
        }

        /// <summary>
        /// Update keeps advancing the zoom but no longer refreshes the path, and Reinit restarts
        /// the run.
        /// </summary>
        internal void Stop()
        {
            EstadoPathAsincrono = EstadoPathAsincrono.Parado;
        }

        /// <summary>
        /// Update and the inverse Reinit dereference PTWZoom, so neither may be called after this.
        /// The link on the path is not cleared.
        /// </summary>
        internal void Dispose()
        {
            PTWZoom = null;
            vM_PTW = null;
        }
    }
}
