/*
 * Holds one team's players, its colour slot and its aggregated scores. Players join through
 * AddJugador, which replaces any entry with the same IDJugador and stamps this team's ID onto the
 * player. CalcularPuntuacion first asks any ActualizarPuntos handler for a total, then adds each
 * player's matching entry into every named score and tracks the highest single value. Avatars come
 * from whoever handles DameAvatar, and InitJuego clears totals and scores and resets every player
 * before a match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class EquipoBase
{

    public string Nombre;
    public int index;


    public float PuntuacionTotal;
    public float PuntacionTotalNormalizada;


    #region Equipo Color
    [SerializeField] Equipocolor _equipocolor;
    #endregion

    public List<JugadorBase> Jugadores = new List<JugadorBase>();

    public delegate GameObject DameAvatarDelegate(JugadorBase Jugador);


    public Puntuaciones Puntuaciones = new Puntuaciones();

    /// <summary>
    ///  Metodo para calcular puntuaciones totales del equipo
    /// </summary>
    public delegate float DamePuntuacionDelegate(ref EquipoBase Equipo);


    public event DamePuntuacionDelegate ActualizarPuntos;

    public event DameAvatarDelegate DameAvatar;

    /// <summary>
    /// Only a different colour triggers work: the previous colour is Reset before it is replaced,
    /// and the new one is tagged with this team's IDEquipo.
    /// </summary>
    public Equipocolor ColorEquipo { get { return _equipocolor; } set {
            if (_equipocolor != value)
            {                
                if( _equipocolor != null) _equipocolor.Reset();
                _equipocolor = value;
                _equipocolor.IDEquipo = IDEquipo;

            }
        } }

    [SerializeField] byte _IDEquipo = 255; //==255 no definido;

    /// <summary>
    /// Setting the ID also overwrites Nombre, so ID 3 gives "Team 3". The constructor sets the ID
    /// first, which lets an explicit name replace it afterwards.
    /// </summary>
    public byte IDEquipo { get => _IDEquipo; set {
            _IDEquipo = value;
            Nombre = "Team " + value;

        } }

    /// <summary>
    /// Sorts the Jugadores list itself, ascending by total and then reversed, so the stored order
    /// changes on every read. It returns the top scorer, or null when the list is empty, because
    /// indexing the empty list throws and the exception is caught.
    /// </summary>
    public JugadorBase Campeon
    {
      get {
            try {

                Jugadores = Jugadores.OrderBy(w => w.Puntos.PuntuacionTotal).ToList();
                Jugadores.Reverse();
                return Jugadores[0];
            } catch (Exception) {
                return null;
            } }
    }

    /// <summary>
    /// Without an assigned colour the team shows opaque red with an HDR of 3.
    /// </summary>
    public Color Color { get => ColorEquipo != null ? ColorEquipo.Color : new Color(1,0,0,1); }
    public float HDR { get => ColorEquipo != null ? ColorEquipo.HDR : 3; }

    public EquipoBase(byte IDEquipo, string Nombre = "")
    {
        this.IDEquipo = IDEquipo;
        // An empty name keeps the "Team N" name set through IDEquipo.
        if (Nombre != "") this.Nombre = Nombre;
    }


    /// <summary>
    /// Metodo que va sumando las puntuaciones de los jugadores para calcular las puntuaciones del equipo
    /// </summary>
    public virtual float CalcularPuntuacion()
    {
        

        EquipoBase EquipoActual = this;

        // The handler gets a reference to a local copy of this, so reassigning it inside the
        // handler does not change this object. The result is null when no handler is subscribed,
        // and then PuntuacionTotal is left untouched here.
        float? Puntuacion = ActualizarPuntos?.Invoke(ref EquipoActual);
        if (Puntuacion !=null) PuntuacionTotal = Puntuacion ?? 0;

        for (int i = 0, n = Puntuaciones.Count; i < n; i++)
        {
            var Puntuacion1 = Puntuaciones[i];
            // Starting at float.MinValue lets the first player's value always win. If no player
            // has this score, valorMaximo stays at float.MinValue.
            Puntuacion1.valorMaximo = float.MinValue;

            var Key = Puntuaciones[i].Nombre;
            for (int j = 0, m = Jugadores.Count; j < m; j++)
            {
                // Players without an entry under this name are skipped. For example, values 3 and
                // 5 add 8 to value and leave valorMaximo at 5.
                var PuntuacionKey = Jugadores[j].Puntos[Key];
                if (PuntuacionKey != null)
                {
                    Puntuacion1.value += PuntuacionKey.value;                    
                    Puntuacion1.valorMaximo = PuntuacionKey.value > Puntuacion1.valorMaximo ? PuntuacionKey.value : Puntuacion1.valorMaximo;


                }
            }
        }
        // The collection is flagged before its PuntuacionTotal is read, and that total replaces
        // any value the handler returned.
        Puntuaciones.Dirty = true;
        PuntuacionTotal = Puntuaciones.PuntuacionTotal;

        return PuntuacionTotal;

    }

    public void AddJugador(JugadorBase Jugador)
    {

        // Players are matched by IDJugador, not by reference, so a new object with a known ID
        // takes over the old slot.
        int Index = Jugadores.FindIndex(q => q.IDJugador == Jugador.IDJugador);


        if (Index == -1)
        {
            Jugadores.Add(Jugador);

        }
        else
        {

            Jugadores[Index] = Jugador;
        }

        Jugador.IDEquipo = IDEquipo;


    }
    public void RemoveJugador(JugadorBase jugador)
    {
        Jugadores.Remove(jugador);
    }

    /// <summary>
    /// Devuelve la lista de los avatares de los jugadores de un equipo
    /// </summary>
    public List<GameObject> DameAvataresEquipo()
    {
        var Avatares = new List<GameObject>();
        for (int i = 0, n = Jugadores.Count; i < n; i++)
        {
            var Avatar = DameAvatarRaiseEvent(Jugadores[i]);
            if (Avatar != null) Avatares.Add(Avatar);
        }

        return Avatares;
    }

    public GameObject DameAvatarRaiseEvent(JugadorBase Jugador)
    {
        return DameAvatar?.Invoke(Jugador);
    }

    internal void AsociarColor()
    {
        if(this.ColorEquipo != null)
        this.ColorEquipo.IDEquipo = this.IDEquipo;
    }

    internal void InitJuego()
    {
        this.PuntuacionTotal = 0;
        this.Puntuaciones.Clear();
        for (int i = 0, n = Jugadores.Count; i < n; i++)
        {
            var Jugador = Jugadores[i];
            Jugador.InitJuego();
        }
    }
}
