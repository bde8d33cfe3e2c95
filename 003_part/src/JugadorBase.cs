/*
 * Tracks one player's state during a minigame, together with that player's named scores. Life runs
 * up to 1 and is reset at the start and on replay. Team membership is only an ID, resolved against
 * the active minigame's team list whenever MiEquipo is read. Puntuaciones keeps a list of named
 * PuntuacionClass entries whose first entry is always "Puntos". Each entry holds a link to its
 * parent so that a write to any value marks the parent's cached total as stale. PuntuacionTotal
 * sums the entries lazily only when that flag is set.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class JugadorBase
{
    

    public long IDJugador;
    public TipoJugador TipoJugador;
    public bool EstoyMuriendo;
    /// <summary>
    /// True only for the EliminadoModoDios state, which Matarme sets; EstoyMuriendo does not affect
    /// it. SoloQuedaUno counts players through this flag.
    /// </summary>
    public bool Muerto
    {
        get
        {
            return EstadoJugador == EstadoJugador.EliminadoModoDios;
        }
    }

    public string Nombre = "";
    public Puntuaciones Puntos = new Puntuaciones();
    public float Vida = 1;
    public int IDEquipo = -1;
    public EstadoJugador EstadoJugador = EstadoJugador.Jugando;

    public JugadorBase(string Nombre, long IDjugador)
    {
        this.Nombre = Nombre;
        IDJugador = IDjugador;
    }
    /// <summary>
    /// Looked up on every read; it returns null when no team in MinijuegoBase.Activo has this
    /// IDEquipo, and it requires Activo to be set.
    /// </summary>
    public EquipoBase MiEquipo { get {
            return MinijuegoBase.Activo.DameEquipo(IDEquipo);
        } }
    public bool SoyYo { get
        {
            return HelperNetWork.IDUsuario == IDJugador;
        }  }


    /// <summary>
    /// Initializa Puntos de usuario y la vida
    /// </summary>
    public void InitJuego()
    {
        Puntos.Clear();
        EstoyMuriendo = false;
        EstadoJugador = EstadoJugador.Jugando;
        ResetVida();
    }

    public void ResetVida()
    {
        Vida = 1;
    }

    /// <summary>
    /// Resetea la vida y, si se pide, asigna los puntos del último
    /// </summary>
    public void ReplayAfterDead(bool PuntosdelPerdedor)
    {
        ResetVida();
        if (PuntosdelPerdedor)
        {
            // Copies the lowest main score among all players in the static list, for example 40
            // when the scores are 40, 75 and 120.
            Puntos.Puntos.value = MinijuegoBase.Activo.DamePuntosUltimo();
        }
      
    }

    /// <summary>
    /// Only the upper bound is enforced: 0.8 plus 0.5 gives 1, while 0.2 plus -0.5 leaves -0.3.
    /// </summary>
    public void VidaAdd(float Value)
    {
        Vida += Value;
        if(Vida > 1)
        {
            Vida = 1;
        }
    }
}
/// <summary>
/// Keeps one player's or team's named scores. Index 0 is always the "Puntos" entry created in the
/// constructor, and the Puntos property depends on that position.
/// </summary>
public class Puntuaciones
{
    public float _puntuacionTotal;

    public Puntuaciones()
    {
        Items.Add(new PuntuacionClass("Puntos", this));
    }

    List<PuntuacionClass> Items = new List<PuntuacionClass>();

    /// <summary>
    /// A name that is already present is ignored, so the first entry with that name is kept.
    /// </summary>
    public void AddPuntuacion(string NombrePuntuacion)
    {
        PuntuacionClass Punt = new PuntuacionClass(NombrePuntuacion, this);
        if (Items.FindIndex(q => q.Nombre == NombrePuntuacion) == -1)
        {
            Items.Add(Punt);
        }
        return;
    }

    /// <summary>
    /// Set by PuntuacionClass.value whenever any entry changes. Its first value is already true,
    /// because each entry's constructor assigns value = 0.
    /// </summary>
    internal bool Dirty = false;

    public float PuntuacionTotal
    {

        get
        {
            // The sum is recomputed only when Dirty is set: with entries 10 and 5 the result is
            // 15, and it is cached until the next write.
            if (Dirty)
            {
                float ret = 0;
                for (int i = 0, mcount = Items.Count; i < mcount; i++)
                {
                    ret += Items[i].value;
                }
                _puntuacionTotal = ret;
                Dirty = false;
            }
            return _puntuacionTotal;
        }

    }
    public PuntuacionClass this[string NombrePuntuacion]
    {
        get
        {
            try
            {
                // A lookup that misses adds a new zero entry, so reading an unknown name grows
                // Count; a fresh object read with "Kills" ends up with Count equal to 2.
                int ind = Items.FindIndex(q => q.Nombre == NombrePuntuacion);
                if (ind == -1)
                {
                    PuntuacionClass puntuacion = new PuntuacionClass(NombrePuntuacion, this);
                    Items.Add(puntuacion);
                    return puntuacion;
                }
                else
                {
                    return Items[ind];
                }

            }
            catch (System.Exception _e)
            {

                Debug.LogError("Error en PuntuacionEquipo.this[nomre]:" + _e.Message);
                return null;
            }

        }
        set
        {
            int ind = Items.FindIndex(q => q.Nombre == NombrePuntuacion);
            if (ind == -1)
            {
                Items.Add(value);
            }
            else
            {
                Items[ind] = value;
            }
        }
    }
    public PuntuacionClass this[int index]
    {
        get
        {
            // An out-of-range index is logged and yields null; the setter below does no such
            // catch.
            try
            {
                return Items[index];

            }
            catch (System.Exception _e)
            {

                Debug.LogError("Error en PuntuacionEquipo.this[nomre]:" + _e.Message);
                return null;
            }

        }
        set
        {
            Items[index] = value;
        }
    }
    public int Count
    {
        get
        {
            return Items.Count;
        }
    }


    public PuntuacionClass Puntos
    {
        get
        {
            return Items[0];
        }
        set
        {
            Items[0] = value;
        }

    }

    /// <summary>
    /// Sets each value to zero but keeps the entries and their names. The writes mark the total as
    /// dirty, so it next reads as 0.
    /// </summary>
    internal void Clear()
    {
        for (int i = 0, mcount = Items.Count; i < mcount; i++)
        {
            Items[i].Clear();
        }
    }
}
/// <summary>
/// One named score value. Every write goes through the value setter, which marks both this entry
/// and its parent as dirty, so the parent's total stays in step.
/// </summary>
public class PuntuacionClass
{
    private Puntuaciones Padre;
    public string Nombre;
    public bool Dirty = false;
    public float value {
        get
        {
            return _value;
        }
        set
        {
            _value = value;
            Dirty = true;
            Padre.Dirty = true;
        }

    }

    private float _value;
    public float valueNormalizado = 0;
    /// <summary>
    /// Starts at float.MinValue. CalculaPuntuaciones takes the largest of these across teams as the
    /// value to normalize against.
    /// </summary>
    public float valorMaximo = float.MinValue;

    public PuntuacionClass(string Nombre, Puntuaciones Padre)
    {
        this.Padre = Padre;
        this.Nombre = Nombre;
        // Goes through the setter, which dereferences Padre, so a null parent throws here.
        value = 0;
    }

    /// <summary>
    /// Returns the new value: 10 plus 5 gives 15, and Diff(3) then gives 12.
    /// </summary>
    public float Add(float puntosasumar)
    {
        value += puntosasumar;
        return value;
    }

    public float Diff(float puntosarestar)
    {
        value -= puntosarestar;
        return value;
    }

    internal void Clear()
    {
        value = 0;
    }
}
