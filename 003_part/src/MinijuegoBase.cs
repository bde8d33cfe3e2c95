/*
 * Manages minigames as shared static state. MiniJuegos registers one instance per type, Activo is
 * the one currently selected, and Jugadores is the player list that every minigame shares. Static
 * *_RaiseEvent helpers forward UI and network actions to subscribers and pass them Activo, so
 * Activo must be set first. Each instance owns its teams, which draw colors from a pool loaded
 * once from a resource, and it also owns its finish rule and timer. StartGameRaiseEvent reads
 * FinishGameData to set the time limit and clears Terminado. FixedUpdate then counts time until
 * the limit and raises JuegoTerminado, which sets Terminado again. Scores are kept per player by
 * ID and per team through CalculaPuntuaciones.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Contains compares both fields of this struct, so the same type paired with a different name
/// counts as a separate entry.
/// </summary>
public struct TipoJugadorNombre
{
    public TipoJugador Tipo;
    public string NombrePublico;
    public TipoJugadorNombre(TipoJugador t, string nombre)
    {
        Tipo = t;
        NombrePublico = nombre;
    }
}
[Serializable]
public class MinijuegoBase
{
    public static UnityEngine.AudioSource PlayfinJuego;
    /// <summary>
    /// Shared by all minigames and not cleared when Activo changes; every lookup by ID returns the
    /// first player that matches.
    /// </summary>
    public static List<JugadorBase> Jugadores = new List<JugadorBase>();
    
    public static List<MinijuegoBase> MiniJuegos = new List<MinijuegoBase>();
    public string NombreMinijuego = "No Definido";
    public List<FinishGameTipo> FinishGameTypes = new List<FinishGameTipo>();
    
    internal ListaPuntuacionesMinijuegoBase ListaPuntuacionesMinijuegoBase;
    public bool JugandoJuego;
    public bool Terminado = true;
    public List<TipoJugadorNombre> TipoJugador2String = new List<TipoJugadorNombre>();
    UnityEngine.GameObject _miavatar;
    public List<EquipoBase> Equipos = new List<EquipoBase>();
    public UnityEngine.GameObject MiAvatar
    {
        get
        {
            // Lazy: the avatar of Yo is requested from DameAvatarJugador. If there is no
            // subscriber, or the object has been destroyed (Unity's == null covers that), it is
            // requested again on the next read.
            if (_miavatar == null)
            {
                _miavatar = DameAvatarJugador?.Invoke(Yo);
            }
            return _miavatar;
        }
    }

    public TipoMinijuego Tipo;
    public FinishGameBase_data FinishGameData;
    public OpcionesEspecificasMinijuegoData OpcionesMinijuegoData;
    public float TiempoJuegoSegundos = -1f;
    public float TiempoJugado = -1f;
    public static JugadorBase Yo = null;
    internal static void CancelCountDown_click_RaiseEvent()
    {
        if (CancelCountDown_click != null)
            CancelCountDown_click(Activo);
    }    
    /// <summary>
    /// Sets JugandoJuego before the handlers run, so they already see the game as running; Activo
    /// must be non-null.
    /// </summary>
    public static void Replay_click_RaiseEvent()
    {
        Activo.JugandoJuego = true;
        if (Replay_click != null)
            Replay_click(Activo);
    }
    public static void ExitMinijuego_click_RaiseEvent()
    {
        if (ExitMinijuego_click != null)
            ExitMinijuego_click(Activo);
    }
    public static void CloseClick_RaiseEvent()
    {
        if (CloseClick != null)
            CloseClick(Activo);
    }


    public static   void HeSidoEliminadoRaiseEvent(JugadorBase jugador)
    {
        if (HeSidoliminado != null)
            HeSidoliminado(jugador);
    }



    public delegate void EquiposChangeDelegate(List<EquipoBase> Equipos);
    public EquipoBase MiEquipo;
    public static int ActivoIndex;
    public bool Inicializado = false;
    public PropiedadesMiniJuegoBaseController propiedadesMiniJuegoBaseController;
    public MinijuegoCanvasinGameBase MinijuegoCanvasPlayMode;
    public bool Creado;
    internal TemporizadorMinijuego TemporizadorMinijuego;
    internal static MiniGameOptionsController MiniGameOptionsController;

    public UnityEngine.Transform MiAvatarCabezaTransform;
    public bool HagoYoElMinijuego;
    private static ColorEquipos _colorEquipos;
    private static MinijuegoBase _activo;

    public static event IndexDelegate TabSelecionada;
    public static event MinijuegoDelegate MinijuegoPropiedadesCambiado;
    public static event MinijuegoDelegate MinijuegoChangeFinishGame;
    public static event MinijuegoDelegate StartGame;


    public static event MinijuegoDelegate StartGame_Click;
    public static event MinijuegoDelegate Replay_click;
    public static event MinijuegoDelegate CancelCountDown_click;
    public static event MinijuegoDelegate ExitMinijuego_click;
    public static event MinijuegoDelegate CloseClick;
    public delegate void JugadorBaseDeletate(JugadorBase Jugador);

    public static void StartGame_ClickRaiseEvent()
    {
        if (StartGame_Click != null)
            StartGame_Click(Activo);
    }
    public static void TabSelecionada_RaiseEvent(int TabIndexSeleccionada)
    {
        if (TabSelecionada != null)
            TabSelecionada(TabIndexSeleccionada);
    }
    public static void MinijuegoPropiedadesCambiado_RaiseEvent()
    {
        if (MinijuegoPropiedadesCambiado != null)
            MinijuegoPropiedadesCambiado(Activo);
    }
    public static event EquipoBase.DameAvatarDelegate DameAvatarJugador;
    public static void MinijuegoChangeRaiseEvent()
    {
        if (MinijuegoChangeFinishGame != null)
            MinijuegoChangeFinishGame(Activo);
    }

    public static event EquipoBase.DamePuntuacionDelegate DamePuntosEquipo;
    public static event MinijuegoDelegate JuegoTerminado;
    public static event EquiposChangeDelegate EquiposChange;
    public static event JugadorBaseDeletate HeSidoliminado;

    public delegate void IndexDelegate(int index);

    public delegate void MinijuegoDelegate(MinijuegoBase minijuego);
    /// <summary>
    /// The handlers run first, and then Activo, not the minigame passed in, is marked as finished;
    /// FixedUpdate stops counting once Terminado is set.
    /// </summary>
    public static void JuegoTerminado_RaiseEvent(MinijuegoBase Minijuego)
    {
        if (JuegoTerminado != null)
            JuegoTerminado(Minijuego);
        Activo.Terminado = true;
    }
    /// <summary>
    /// Resets only the teams; players are reset through JugadorBase.InitJuego.
    /// </summary>
    internal void InitJuego()
    {

        for (int i = 0, mcount = Equipos.Count; i < mcount; i++)
        {
            Equipos[i].InitJuego();
        }
    }
    public static void ProcesarMensaje_MinijuegoCambiadoFin(byte[] mensaje)
    {
        BytesReaderPTW reader = new BytesReaderPTW(mensaje, 0);
        // The first byte picks the concrete class, and FromBytes then parses from offset 0, so the
        // type byte is read a second time by the base class. CrearFinishObject returns null for an
        // undefined type.
        Activo.FinishGameData = CrearFinishObject((FinishGameTipo)reader.Byte_Read());
        Activo.FinishGameData.FromBytes(mensaje, 0);
        MiniGameOptionsController.CargarFormularioPropiedades();
    }
    public static void ProcesarMensaje_Minijuego_CambiadasPropiedades(byte[] mensaje)
    {
        var reader = new BytesReaderPTW(mensaje);
        Activo.OpcionesMinijuegoData.FromBytes(mensaje, 0);
        MiniGameOptionsController.CargarFormularioPropiedades();




    }
    public static UnityEngine.GameObject DameAvatarJugador_RaiseEvent(JugadorBase Jugador)
    {
        return DameAvatarJugador?.Invoke(Jugador);
    }
    /// <summary>
    /// Returns the first team with that ID, or null.
    /// </summary>
    internal EquipoBase DameEquipo(int equipoID)
    {
        return Equipos.Find(q => q.IDEquipo == equipoID);
    }
    /// <summary>
    /// EliminadoModoDios makes Muerto true, which takes the player out of the count in
    /// SoloQuedaUno. Returns null if the ID is unknown.
    /// </summary>
    public virtual JugadorBase Matarme(long IDusuario)
    {


        JugadorBase Jugador = Jugadores.Find(q => q.IDJugador == IDusuario);
        if (Jugador != null)
        {
            Jugador.EstadoJugador = EstadoJugador.EliminadoModoDios;
            return Jugador;
        }
        else
        {
            UnityEngine.Debug.Log("Jugador No encontrado!!!");
            return null;
        }
    }
    public static EquipoBase DamEquipodeJugador(long iDUsuario)
    {
        JugadorBase Jugador = Jugadores.Find(q => q.IDJugador == iDUsuario);
        if (Jugador != null)
        {
            if (Jugador.MiEquipo == null)
            {
                UnityEngine.Debug.Log("Jugador sin Equipo Asociado, le asocio el primero!!");
                // Falls back to team ID 0. MiEquipo is then looked up again, so the result is
                // still null when no team has ID 0.
                Jugador.IDEquipo = 0;
            }
            return Jugador.MiEquipo;
        }
        else
        {
            return null;
        }
    }
    internal static JugadorBase DameJugador(long iDJugador)
    {
        return Jugadores.Find(q => q.IDJugador == iDJugador);
    }
    public static void ClearJugadores()
    {
        Jugadores.Clear();
    }
    /// <summary>
    /// Duplicates are checked by reference, so two different objects with the same IDJugador can
    /// both be added.
    /// </summary>
    public static void AddJugadorBase(JugadorBase tMP)
    {
        if (!Jugadores.Contains(tMP))
        {
            Jugadores.Add(tMP);
        }
    }
    /// <summary>
    /// Builds the empty concrete class for a type byte so that FromBytes can fill it. Nodefinido
    /// and unknown values are logged and return null.
    /// </summary>
    internal static FinishGameBase_data CrearFinishObject(FinishGameTipo finishGameTipo)
    {
        switch (finishGameTipo)
        {
            case FinishGameTipo.Time:
                return new FinishGameTime();
            case FinishGameTipo.Points:
                return new FinishGamePuntos();
            case FinishGameTipo.Time_or_Points:
                return new FinisGameTimeorPoints();
            case FinishGameTipo.Meta:
                return new FinishMeta();
            // The PaintBall rules (MinijuegoPaintBall.Init) have no settings of their own: only their type, like FinishMeta.
            case FinishGameTipo.NoFinishGame:
            case FinishGameTipo.RemainsNumberofPoints:
            case FinishGameTipo.RemainsLastMan:
                return new FinishGameBase_data { Tipo = finishGameTipo };
            case FinishGameTipo.Nodefinido:
            default:
                UnityEngine.Debug.LogError("FinisGameTipo no definido!!!");
                return null;
        }

    }
    /// <summary>
    /// Loaded from the "ColoreEquipo" text resource the first time it is read, then cached for
    /// every later access.
    /// </summary>
    public static ColorEquipos ColorEquipos
    {
        get {
            if (_colorEquipos == null)
            {
                _colorEquipos = CargarColorEquipos();
            }
            return _colorEquipos;
        }
    }

    private static ColorEquipos CargarColorEquipos()
    {
        UnityEngine.TextAsset cargado = (UnityEngine.TextAsset)UnityEngine.Resources.Load("ColoreEquipo");
        ColorEquipos ColoresEquipos = new ColorEquipos();
        ColoresEquipos.FromXML(cargado.text);
        return ColoresEquipos;
    }
    /// <summary>
    /// Returns the first color whose IDEquipo is -1 without claiming it, so two calls in a row
    /// return the same entry. When every color is taken the index is -1 and the list indexer
    /// throws.
    /// </summary>
    public static Equipocolor DameColorLibre { get {

            int ind = ColorEquipos.Colores.FindIndex(q => q.IDEquipo == -1);
            return ColorEquipos.Colores[ind];
        } }

    public static void EquiposChangeRaiseEvent()
    {
        if (EquiposChange != null)
            EquiposChange(Activo.Equipos);
    }

    public static MinijuegoBase Activo {
        get
        {
            return _activo;
        }
        set
        {
            _activo = value;

            if (_activo != null)
            {
                // The index is computed before registration, so a type that is not yet in
                // MiniJuegos gives -1 on this set even though it is added on the next line.
                ActivoIndex = MiniJuegos.FindIndex(q => q.Tipo == _activo.Tipo);
                MiniJuegosAdd(_activo);
            }
            else
            {
                ActivoIndex = -1;
            }
        }
    }
    public static bool HagoYoelMinijuego
    {
        get
        {
        return Activo != null && Activo.HagoYoElMinijuego;
        }
        
    }
    public bool SepuedeIniciar { get { return Equipos.Count >0; } }
    /// <summary>
    /// OrderBy is ascending and stable, so after Reverse the highest total comes first, and among
    /// tied teams the later one in Equipos wins: A(5) and B(5) return B. An empty team list throws.
    /// </summary>
    public EquipoBase EquipoCampeon
    {
        get
        {
            List<EquipoBase> OrdenadosPorPuntos = Equipos.OrderBy<EquipoBase, float>(w => w.PuntuacionTotal).ToList();
            OrdenadosPorPuntos.Reverse();
            return OrdenadosPorPuntos[0];

        }
    }

    public static bool Jugando
    {
        get
        {
            if (Activo == null) { return false; }
            return Activo.JugandoJuego;
        }

    }




    public static void SetEstadoJugador(long IDusaurio, EstadoJugador estado)
    {
        JugadorBase Jugador = DameJugador(IDusaurio);
        if (Jugador != null)
        {
            Jugador.EstadoJugador = estado;
        }
    }
    public MinijuegoBase()
    {

    }
    private static void MiniJuegosAdd(MinijuegoBase minijuegoBase)
    {
        if (minijuegoBase.Tipo != TipoMinijuego.Nodefinido)
        {
            int ind = MiniJuegos.FindIndex(q => q.Tipo == minijuegoBase.Tipo);
            if (ind == -1)
            {
                MiniJuegos.Add(minijuegoBase);
            }
            else
            {
                MiniJuegos[ind] = minijuegoBase;
            }
        }
         
    }
    public static void UpdatePuntuacionEjecutor(long iDEjecutor, int PuntosporMatar)
    {
        try
        {
            Activo.AddPuntos(iDEjecutor, PuntosporMatar,"");
        }
        catch (Exception _e)
        {

            DebugPTW.logError("Error en UpdatePuntuacionEjecutor:"+_e.StackTrace);
        }
       
            
    }

    /// <summary>
    /// Each team first recomputes its own score. Normalizing then needs at least one team, because
    /// the score names come from Equipos[0].
    /// </summary>
    public virtual void CalculaPuntuaciones(bool CalcularPuntuacionesNormalizadas = true)
    {
        int mEquiposCount = Equipos.Count;
        for (int i = 0; i < mEquiposCount; i++)
        {
            Equipos[i].CalcularPuntuacion();
        }

        if (CalcularPuntuacionesNormalizadas)
        {

            mEquiposCount = Equipos[0].Puntuaciones.Count;
            for (int i = 0; i < mEquiposCount; i++)
            {
                // For each score name the reference is the largest valorMaximo across teams, not
                // the largest current value. Indexing another team by a name it lacks adds a zero
                // entry to it.
                float MaximoHistoria = float.MinValue;
                PuntuacionClass puntosjuego = Equipos[0].Puntuaciones[i];
                int EquiposCount = Equipos.Count;
                for (int e = 0; e < EquiposCount; e++)
                {
                    PuntuacionClass puntosEquipojuego = Equipos[e].Puntuaciones[puntosjuego.Nombre];
                    MaximoHistoria = puntosEquipojuego.valorMaximo > MaximoHistoria ? puntosEquipojuego.valorMaximo : MaximoHistoria;
                }
                for (int e = 0; e < EquiposCount; e++)
                {
                    PuntuacionClass puntosEquipojuego = Equipos[e].Puntuaciones[puntosjuego.Nombre];
                    puntosEquipojuego.valueNormalizado = Equipos[e].Puntuaciones[puntosjuego.Nombre].value.Normalize(MaximoHistoria);
                }
            }
            // The team totals are then normalized against the highest total among them.
            float Campeon = float.MinValue;
            mEquiposCount = Equipos.Count;

            for (int i = 0; i < mEquiposCount; i++)
            {
                Campeon = Equipos[i].PuntuacionTotal > Campeon ? Equipos[i].PuntuacionTotal : Campeon;
            }
            mEquiposCount = Equipos.Count;

            for (int i = 0; i < mEquiposCount; i++)
            {
                Equipos[i].PuntacionTotalNormalizada = Equipos[i].PuntuacionTotal.Normalize(Campeon);
            }
        }




    }




    /// <summary>
    /// An empty name targets the main "Puntos" entry, and a new name creates its entry. Returns the
    /// new value truncated to int, or 0 when the player is missing, which matches a real score of
    /// 0.
    /// </summary>
    public int AddPuntos(long IDusuario, int puntos, string Nombrepuntuacion = "")
    {
        int resultado = 0;
        int ind = Jugadores.FindIndex(q => q.IDJugador == IDusuario);
        if (ind != -1)
        {
            if (Nombrepuntuacion != "")
            {
                Jugadores[ind].Puntos[Nombrepuntuacion].value += puntos;
                resultado = (int)Jugadores[ind].Puntos[Nombrepuntuacion].value;
            }
            else
            {
                Jugadores[ind].Puntos.Puntos.value += puntos;
                resultado = (int)Jugadores[ind].Puntos.Puntos.value;
            }
            if( MinijuegoCanvasPlayMode != null)
            {
                MinijuegoCanvasPlayMode.ListaPuntuaciones.UpdateListaTopTen();
            }
            
        }
        else
        {
            UnityEngine.Debug.LogError("Jugador no encontrado!!! " + IDusuario.ToString());
        }
        return resultado;
    }
    public bool SetPuntos(long IDusuario, int puntos, string Nombrepuntuacion = "")
    {
        bool resultado = false;
        int ind = Jugadores.FindIndex(q => q.IDJugador == IDusuario);
        // A puntos value of 0 is rejected: it falls into the else branch, which logs the not-found
        // message and returns false. ReSetPuntos is the method that sets a score to zero.
        if (ind != -1 && puntos != 0)
        {
            if (Nombrepuntuacion != "")
            {
                Jugadores[ind].Puntos[Nombrepuntuacion].value = puntos;
                resultado = true;
            }
            else
            {
                Jugadores[ind].Puntos.Puntos.value = puntos;
                resultado = true;
            }
            if (MinijuegoCanvasPlayMode != null)
            {
                MinijuegoCanvasPlayMode.ListaPuntuaciones.UpdateListaTopTen();
            }
        }
        else
        {
            UnityEngine.Debug.LogError("Jugador no encontrado!!! " + IDusuario.ToString());
        }
        return resultado;
    }
    /// <summary>
    /// Sorted ascending, so index 0 is the lowest score; an empty player list throws.
    /// </summary>
    public float DamePuntosUltimo(string Nombrepuntuacion = "")
    {

        if (Nombrepuntuacion == "")
        {

            List<JugadorBase> OrdenadosPorPuntos = Jugadores.OrderBy<JugadorBase, float>(w => w.Puntos.Puntos.value).ToList();

            return OrdenadosPorPuntos[0].Puntos.Puntos.value;
        }
        else
        {
            List<JugadorBase> OrdenadosPorPuntos = Jugadores.OrderBy<JugadorBase, float>(w => w.Puntos[Nombrepuntuacion].value).ToList();

            return OrdenadosPorPuntos[0].Puntos[Nombrepuntuacion].value;
        }

    }
    /// <summary>
    /// Sorts by total and returns the lowest total, held by the player at index 0.
    /// </summary>
    public float DamePuntosTotalesUltimo(string Nombrepuntuacion = "")
    {

        List<JugadorBase> OrdenadosPorPuntos = Jugadores.OrderBy<JugadorBase, float>(w => w.Puntos.PuntuacionTotal).ToList();

        return OrdenadosPorPuntos[0].Puntos.PuntuacionTotal;
    }


    /// <summary>
    /// Returns 0 for an unknown player after logging it.
    /// </summary>
    public float DamePuntos(long IDusuario, string Nombrepuntuacion = "")
    {
        int ind = Jugadores.FindIndex(q => q.IDJugador == IDusuario);
        if (ind != -1)
        {
            if (Nombrepuntuacion != "")
            {
                return Jugadores[ind].Puntos[Nombrepuntuacion].value;
            }
            else
            {
                return Jugadores[ind].Puntos.Puntos.value;

            }
        }
        else
        {
            UnityEngine.Debug.LogError("Jugador no encontrado!!! " + IDusuario);
            return 0;

        }
    }
    public bool ReSetPuntos(long IDusuario, string Nombrepuntuacion = "")
    {
        bool resultado = false;
        int ind = Jugadores.FindIndex(q => q.IDJugador == IDusuario);
        if (ind != -1)
        {
            if (Nombrepuntuacion != "")
            {
                Jugadores[ind].Puntos[Nombrepuntuacion].value = 0;
                resultado = true;
            }
            else
            {
                Jugadores[ind].Puntos.Puntos.value = 0;
                resultado = true;
            }
            if(MinijuegoCanvasPlayMode !=null)
            {
                MinijuegoCanvasPlayMode.ListaPuntuaciones.UpdateListaTopTen();
            }
        }
        else
        {
            UnityEngine.Debug.LogError("Jugador no encontrado!!! " + IDusuario);
        }
        return resultado;
    }
    /// <summary>
    /// Only an identical type and name pair is skipped. The lookups below return the first match in
    /// either direction.
    /// </summary>
    public void AddTipoJugador2String(TipoJugador tipo, string Nombre)
    {
        TipoJugadorNombre tipoJugadorNombre = new TipoJugadorNombre(tipo, Nombre);
        if (!TipoJugador2String.Contains(tipoJugadorNombre))
        {
            TipoJugador2String.Add(tipoJugadorNombre);
        }
    }

    public virtual void PreReplayMinijuego()
    {
        
    }

    public TipoJugador TipoJugadorFromNombre(string Nombre)
    {
        int ind = TipoJugador2String.FindIndex(q => q.NombrePublico == Nombre);
        if (ind != -1)
        {
            return TipoJugador2String[ind].Tipo;
        }
        else
        {
            return TipoJugador.NoDefinido;
        }
    }
    public string NombreFromTipoJugador(TipoJugador tipo)
    {
        int ind = TipoJugador2String.FindIndex(q => q.Tipo == tipo);
        if (ind != -1)
        {
            return TipoJugador2String[ind].NombrePublico;
        }
        else
        {
            return "Tipo no definido";
        }
    }


    /// <summary>
    /// Teams are matched by IDEquipo. A new ID is appended, and an ID that is already present
    /// replaces the old team at the same position.
    /// </summary>
    public void AddEquipo(EquipoBase Equipo)
    {
        int ind = Equipos.FindIndex(q => q.IDEquipo == Equipo.IDEquipo);
        if (ind == -1)
        {
            Equipo.DameAvatar += Equipo_DameAvatar;
            Equipo.ActualizarPuntos += Equipo_ActualizarPuntos;
            Equipo.ColorEquipo = DameColorLibre;
            // index mirrors the list position, so with two teams already present the new team gets
            // index 2 and the default name "Team 3".
            Equipo.index = Equipos.Count;
            Equipo.Nombre = Equipo.Nombre == ""?"Team "+ (Equipos.Count+1) : Equipo.Nombre;
            Equipos.Add(Equipo);
        }

        else
        {
            // RemoveEquipo takes the old team out of the list, so the new team is inserted
            // back at ind.
            RemoveEquipo(Equipos[ind]);
            Equipos.Insert(ind, Equipo);
            Equipos[ind].index = ind;
            if (Equipo.ColorEquipo == null)
            {
                Equipo.ColorEquipo = DameColorLibre;
            }
        }

    }
    /// <summary>
    /// Forwards to the static DamePuntosEquipo handler, which receives the team by ref. It logs and
    /// returns 0 when no handler is subscribed.
    /// </summary>
    private float Equipo_ActualizarPuntos(ref EquipoBase Equipo)
    {
        if (DamePuntosEquipo != null)
        {
            return DamePuntosEquipo(ref Equipo);
        }
        UnityEngine.Debug.LogError("No se ha asociado el evento DamePuntosEquipo del MinijuegoBase:" + NombreMinijuego);
        return 0;
    }
    private UnityEngine.GameObject Equipo_DameAvatar(JugadorBase Jugador)
    {
        return DameAvatarJugador?.Invoke(Jugador);
    }

    /// <summary>
    /// Resetting sets the color's IDEquipo back to -1, which lets DameColorLibre hand it out again;
    /// ColorEquipo must be non-null.
    /// </summary>
    public void RemoveEquipo(EquipoBase equipo)
    {
        equipo.ColorEquipo.Reset();
        Equipos.Remove(equipo);
    }

    public void Init(TipoMinijuego TipoMinijuego, PropiedadesMiniJuegoBaseController propiedadesMiniJuegoBaseController)
    {
        Tipo = TipoMinijuego;
    }
    public virtual void Init()
    {
        Inicializado = true;
    }
    public virtual void UpdateMinijuego()
    {
    }

    public virtual void FixedUpdate()
    {
        if (Terminado) return;
        // Only time-based rules are counted. SetTiempoJuego puts -1 in TiempoJuegoSegundos for
        // every other rule, and TemporizadorMinijuego must be set for these two.
        if (FinishGameData.Tipo == FinishGameTipo.Time || FinishGameData.Tipo == FinishGameTipo.Time_or_Points)
        {
            // TiempoJugado starts at -1, so with a limit of 360 the game ends after about 361
            // seconds of accumulated steps. In the same step the sound and the timer update still
            // run.
            TiempoJugado += UnityEngine.Time.deltaTime;
            if (TiempoJugado >= TiempoJuegoSegundos)
            {
                JuegoTerminado_RaiseEvent(this);
            }
            // From TiempoJugado 350 onward with a limit of 360, PlayFinish is called on every
            // step.
            if((TiempoJugado+10)>TiempoJuegoSegundos)
            {
                PlayFinish();
            }
            TemporizadorMinijuego.UpdateTime(TiempoJugado);
        }
    }

    /// <summary>
    /// Starts the clip only when it is not already playing, so calling it on every step does not
    /// restart it.
    /// </summary>
    private static void PlayFinish()
    {
        if (PlayfinJuego != null && !PlayfinJuego.isPlaying)
        {
            PlayfinJuego.Play();
        }
    }

    public virtual void ToData(PropiedadesMiniJuegoBaseController propiedadesMiniJuegoBaseController)
    {
        return;
    }
    public virtual void ToForm()
    {
        propiedadesMiniJuegoBaseController.ToForm();
    }

    public virtual List<TipoJugador> DameTiposJugadores()
    {
        return null;
    }

    public static bool SetActivoMinijuego(string NombreMinijuego)
    {
        int ind = MiniJuegos.FindIndex(q => q.NombreMinijuego == NombreMinijuego);
        if (ind != -1)
        {
            Activo = MiniJuegos[ind];
            return true;
        }
        else
        {
            UnityEngine.Debug.LogError("Minijuego no encontrado!!!: " + NombreMinijuego);
            return false;
        }
    }

    /// <summary>
    /// Frees every color first and then lets each team pick again in list order, so teams earlier
    /// in the list get the first free colors.
    /// </summary>
    internal void AsociarColoresEquipos()
    {
        ColorEquipos.ResetColors();

        
            for (int i = 0, e = Equipos.Count; i < e; i++)
                Equipos[i].AsociarColor();

    }
    /// <summary>
    /// Sets the timer and clears Terminado before the handlers run, so they see a running game.
    /// Activo and its FinishGameData must be set.
    /// </summary>
    internal static void StartGameRaiseEvent()
    {
        Activo.Creado = true;

        Activo.SetTiempoJuego();
        Activo.Terminado = false;
        if (StartGame != null)
            StartGame(Activo);
    }

    /// <summary>
    /// The casts depend on Tipo matching the concrete class, which CrearFinishObject guarantees for
    /// deserialized data.
    /// </summary>
    private void SetTiempoJuego()
    {
        if (FinishGameData.Tipo == FinishGameTipo.Time)
        {
            TiempoJuegoSegundos = ((FinishGameTime)FinishGameData).Time;
        }
        else if (FinishGameData.Tipo == FinishGameTipo.Time_or_Points)
        {
            TiempoJuegoSegundos = ((FinisGameTimeorPoints)FinishGameData).FinishTime.Time;
        }
        else
        {
            TiempoJuegoSegundos = -1;
        }
        TiempoJugado = -1;
    }

    /// <summary>
    /// Skips duplicates by reference only, unlike MiniJuegosAdd, which keeps one instance per Tipo.
    /// </summary>
    internal static void MiniJuegosAddRange(List<MinijuegoBase> minijuegos)
    {
        for (int i = 0, mcount = minijuegos.Count; i < mcount; i++)
        {
            if (!MiniJuegos.Contains(minijuegos[i]))
            {
                MiniJuegos.Add(minijuegos[i]);
            }
        }
    }



    /// <summary>
    /// The exit event is raised while Activo is still set; clearing it afterwards sets ActivoIndex
    /// to -1.
    /// </summary>
    public static void Close()
    {
        ExitMinijuego_click_RaiseEvent();
        Activo = null;
    }

    /// <summary>
    /// Counts every player in the shared list, not per team. It returns true with a null player
    /// when nobody is alive, true with the survivor when one is left, and false otherwise; with
    /// three players of whom two have been removed through Matarme, it returns the third.
    /// </summary>
    public bool SoloQuedaUno(out JugadorBase Jugador)
    {
        Jugador = null;
        List<JugadorBase> Vivos = Jugadores.FindAll(q => q.Muerto == false);
        if (Vivos.Count <= 1)
        {
            if (Vivos.Count == 0)
            {
                return true;
            }
            else
            {
                Jugador = Vivos[0];
                return true;
            }
        }
        return false;
    }
}
