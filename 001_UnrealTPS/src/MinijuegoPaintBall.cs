/*
 * Runs a paintball minigame in three parts: the game registers the Shotter and Medical roles and
 * its finish rules, decides a killed player's state and ends the game once one player remains; an
 * options class holds the rules, the per-player hit and ammo counters, and their byte
 * serialization; a canvas drives the scope zoom animation, ammo and score text, and local death
 * detection. The canvas's Init must run first, since it binds the game and casts its options. Each
 * Update reads EstoyMuriendo, which turns true once hits reach ShotsToEliminate, then calls
 * Matarme, broadcasts a Muerto_MSG and clears the flag, which also zeroes hits and resets life.
 */
using PorralCore;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using UnrealTPS;

public class MinijuegoPaintBall : MinijuegoBase
{
    OpcionesPaintBall _OpcionesPaintBall;
    /// <summary>
    /// The setter also assigns the base OpcionesMinijuegoData, so both fields refer to the same
    /// options instance that the canvas later reads through the base field.
    /// </summary>
    public OpcionesPaintBall OpcionesPaintBall
    {
        get => _OpcionesPaintBall; set 
        {
            _OpcionesPaintBall = value;
            OpcionesMinijuegoData = _OpcionesPaintBall;

        }
    }

    public MinijuegoPaintBall()
    {
        Init();
    }
    public override void Init()
    {
        // Skipped once Inicializado is true, so a second call does not replace the options or
        // roles set up here.
        if (!Inicializado)
        {
            base.Init();
            Tipo = TipoMinijuego.PaintBall;
            NombreMinijuego = "PaintBall Game!!!";
            // Assigning through the property puts this one new instance in both the base field and
            // _OpcionesPaintBall.
            OpcionesMinijuegoData = new OpcionesPaintBall();
            this.OpcionesPaintBall = (OpcionesPaintBall)OpcionesMinijuegoData;
            AddTipoJugador2String(TipoJugador.Shotter, $"Shotter");
            AddTipoJugador2String(TipoJugador.Medical, $"Medical");
            // Any finish types already in the list are dropped, leaving exactly these three.
            FinishGameTypes.Clear();
            FinishGameTypes.Add(FinishGameTipo.NoFinishGame);
            FinishGameTypes.Add(FinishGameTipo.RemainsNumberofPoints);
            FinishGameTypes.Add(FinishGameTipo.RemainsLastMan);
        }
    }

    public override void UpdateMinijuego()
    {
        base.UpdateMinijuego();

    }
    public override JugadorBase Matarme(long IDusuario)
    {
        JugadorBase j;
        // Acts only when base.Matarme returns a player; a null result is returned unchanged. With
        // EliminateAndReplay the player replays, passing ReplayWithPointsofLossPlayer, and waits
        // to restart; otherwise it is eliminated in god mode. The eliminated event is raised in
        // both cases.
        if ((j = base.Matarme(IDusuario))!=null)
        {
            if (_OpcionesPaintBall.EliminateAndReplay)
            {
                j.ReplayAfterDead(OpcionesPaintBall.ReplayWithPointsofLossPlayer);
                j.EstadoJugador = EstadoJugador.MuertoyEsperandoaVolveraEmpezar;
            }
            else
            {
                j.EstadoJugador = EstadoJugador.EliminadoModoDios;
            }
            HeSidoEliminadoRaiseEvent(j);
        }
        return j;
    }
    public override void FixedUpdate()
    {
        base.FixedUpdate();
        // Checked every physics step until the game is finished; the active game ends as soon as
        // SoloQuedaUno reports a single remaining player.
        if (!Terminado)
        {
            if (MinijuegoBase.Activo.SoloQuedaUno(out JugadorBase Ganador ))
            {
                JuegoTerminado_RaiseEvent(this);
              
            }

        }

    }

    public override void PreReplayMinijuego()
    {
        base.PreReplayMinijuego();

    }
    public override List<TipoJugador> DameTiposJugadores()
    {
        return new List<TipoJugador>() { TipoJugador.Shotter, TipoJugador.Medical };
    }
}
public class JugadoresPaintBall : JugadorBase
{
    public JugadoresPaintBall(string Nombre, long IDjugador) : base(Nombre, IDjugador) { }


}
public class OpcionesPaintBall : OpcionesEspecificasMinijuegoData
{
    public int Balls;
    /// <summary>
    /// Share of life each hit removes, e.g. ShotsToEliminate 4 gives 1/4 = 0.25.
    /// </summary>
    public float VidaQuitadaCadaDisparo { get => 1f/ShotsToEliminate; }
    /// <summary>
    /// Points for an elimination, e.g. 4 shots times 10 points per hit gives 40.
    /// </summary>
    public int PuntosPorMatar { get => ShotsToEliminate* PuntosPorDisparoAcertado; }
    /// <summary>
    /// 0 No eliminate
    /// </summary>
    [Tooltip("0 No eliminate")]
    public byte ShotsToEliminate;
    public int BalasUsadas;
    public int DisparosRecibidos;
    /// <summary>
    /// The getter recomputes the flag on every read: a limit of 0 means never dying; otherwise,
    /// with a limit of 3, the flag turns true on the third hit. Setting it to false zeroes the hit
    /// count and resets life, which is how the canvas clears a death after reporting it.
    /// </summary>
    public override bool EstoyMuriendo
    {
        get
        {

            if (ShotsToEliminate == 0)
            {
                base.EstoyMuriendo = false;
            }
            else
            {
                base.EstoyMuriendo = DisparosRecibidos>= ShotsToEliminate;
            }
            return base.EstoyMuriendo;
        }
        set
        {
            base.EstoyMuriendo = value;
            if (!value)
            {
                DisparosRecibidos = 0;
                Yo.ResetVida();
            }   
        }
    }
    
    #region PaintBall
    public TipoTinta Tinta = TipoTinta.Plastic;
    [Tooltip("")]
    public bool ScorebyPercentageofPaint = true;
    public byte BallsPerSecond = 2;
    public bool EliminateAndReplay = true;
    public bool StolenPointsToVictim = true;
    public bool StolenLifeToVictim = true;
    /// <summary>
    /// Points per hit; internal and not part of the serialized data.
    /// </summary>
    internal int PuntosPorDisparoAcertado = 10;
    /// <summary>
    /// ID of the last shooter to hit this player; the canvas sends it in the death message.
    /// </summary>
    internal long UltimoDisparoEjecutor;

    public enum TipoTinta : int
    {
        [PTW_EnumDescription("Spray Ink")]
        Spray = 0,
        [PTW_EnumDescription("Plastic Ink")]
        Plastic = 1,
        [PTW_EnumDescription("Metallic Ink")]
        Metallic = 2,
        [PTW_EnumDescription("PELVETIX Metaverse Ink (Premium Only)")]
        SIXink = 3
    }
    

   
    #endregion
    public OpcionesPaintBall()
    {
        Tipo=TipoMinijuego.PaintBall;
        

    }
    /// <summary>
    /// Resets per-round counters; assigning EstoyMuriendo false already resets life, so ResetVida
    /// runs twice here.
    /// </summary>
    public override void Init()
    {
        base.Init();
        BalasUsadas = 0;
        DisparosRecibidos = 0;
        EstoyMuriendo = false;
        Yo.ResetVida();
    }
    /// <summary>
    /// Appends the paintball fields after the base data in a fixed order and width (Tinta as one
    /// byte, Balls as an int); FromBytes must read them back in exactly this sequence.
    /// </summary>
    public override byte[] ToBytes()
    {
        base.ToBytes();
        writer.WriteBytes((byte)Tinta);
        writer.WriteBytes(ScorebyPercentageofPaint);
        writer.WriteBytes(Balls);
        writer.WriteBytes(BallsPerSecond);
        writer.WriteBytes(ShotsToEliminate);
        writer.WriteBytes(EliminateAndReplay);
        writer.WriteBytes(StolenPointsToVictim);
        writer.WriteBytes(StolenLifeToVictim);
        return writer.Bytes;
    }
    /// <summary>
    /// The base's return value is not used; reading continues on the shared reader, and its final
    /// position is returned so a caller can go on from there.
    /// </summary>
    public override int FromBytes(byte[] datos, int pos)
    {
        base.FromBytes(datos, pos);
        Tinta = (TipoTinta)reader.Byte_Read();
        ScorebyPercentageofPaint = reader.Boolean_Read();
        Balls = reader.Int_Read();
        BallsPerSecond = reader.Byte_Read();
        ShotsToEliminate = reader.Byte_Read();
        EliminateAndReplay = reader.Boolean_Read();
        StolenPointsToVictim = reader.Boolean_Read();
        StolenLifeToVictim = reader.Boolean_Read();
        return reader.Position;
    }
}
public class CanvasPaintBall : MinijuegoCanvasinGameBase
{
    public MinijuegoPaintBall Minijuego;
    
    public CanvasGroup EfectoMirillaCanvasGroup;
    private Transform MirillaZoomTransform;
    /// <summary>
    /// Typed view over base.Opciones; the cast throws if the base holds another options type.
    /// </summary>
    public OpcionesPaintBall Opciones { get => (OpcionesPaintBall)base.Opciones; set => base.Opciones = value; }
    public Text BalasUsadas;
    public Text BalasTotales;
    public Text Puntos;
    public bool BolasInifinitas;
    public GameObject Inifinito;
    public Transform Mirilla;
    public float TiempoZoom=0.5f;
    public PTWZoomSync Zoom;
    public PostProcessVolume EfectoMirilla;
    private WeaponReloadSystem WeaponReloadSystem;
    public ZoomSettings zoomCameraSettings;
    private WeaponZoom WeaponZoom;
    public bool IniciadoWeaponReloadSystem;
    public Slider SliderZoom;
    public AudioSource AudioZoom;

    bool _zoommirilla;
    /// <summary>
    /// The zoom animation starts only when the value changes, while HelperCache.WeaponZoom is
    /// updated on every assignment.
    /// </summary>
    public bool ZoomMirilla
    {
        get
        {
            return _zoommirilla;
        }
        set
        {
            if (value != _zoommirilla)
            {

                _zoommirilla = value;
                if (_zoommirilla)
                {
                    ZoomOn();
                }
                else
                {
                    ZoomOFF();
                }
                
            }
            HelperCache.WeaponZoom = value;
        }
    }

    /// <summary>
    /// Disposes any running tween and starts one from the current scope scale toward 0.25 over
    /// TiempoZoom; FinMirillaOff hides the effects when it ends.
    /// </summary>
    private void ZoomOFF()
    {
        Zoom?.Dispose();
        Zoom = new PTWZoomSync(Mirilla.transform.localScale.x, 0.25f, TiempoZoom, EaseType.EaseOutBounce, false, 1, ZoomCambiadoOFF, FinMirillaOff);
        

    }

    /// <summary>
    /// The effect objects are shown at zero weight and alpha with the overlay at scale 5, so the
    /// tween fades them in from there.
    /// </summary>
    private void ZoomOn()
    {
        EfectoMirilla.gameObject.SetActive(true);
        EfectoMirillaCanvasGroup.gameObject.SetActive(true);
        EfectoMirillaCanvasGroup.alpha = 0f;
        MirillaZoomTransform.localScale = Vector3.one * 5f;
        EfectoMirilla.weight = 0;
        Zoom?.Dispose();
        Zoom = new PTWZoomSync(Mirilla.transform.localScale.x, 0.5f, TiempoZoom, EaseType.EaseOutBounce, false, 1, ZoomCambiadoOn, null);
        
    }

    

    private void FinMirillaOff(PTWZoomSync PTWZoom)
    {
        Mirilla.transform.localScale = Vector3.one * 0.25f;
        EfectoMirilla.gameObject.SetActive(false);
        EfectoMirillaCanvasGroup.gameObject.SetActive(false);
    }

    /// <summary>
    /// As Porcentaje goes from 0 to 1 the scope shrinks from 1 to 0, weight and alpha rise to 1,
    /// and the overlay shrinks from 5 to 1; at 0.5 the scope is 0.5 and the overlay 3.
    /// </summary>
    private void ZoomCambiadoOn(float valor, PTWZoomSync PTWZoom)
    {
        Mirilla.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, PTWZoom.Porcentaje);
        EfectoMirilla.weight = PTWZoom.Porcentaje;
        EfectoMirillaCanvasGroup.alpha = PTWZoom.Porcentaje;
        MirillaZoomTransform.localScale = Vector3.Lerp(Vector3.one * 5f, Vector3.one, PTWZoom.Porcentaje);
    }
    /// <summary>
    /// Unlike the zoom-in step, the scope scale follows the tween value itself; weight and alpha
    /// fade from 1 to 0 while the overlay grows from 1 to 5.
    /// </summary>
    private void ZoomCambiadoOFF(float valor, PTWZoomSync PTWZoom)
    {
        Mirilla.transform.localScale = Vector3.one*valor;
        EfectoMirilla.weight = 1f- PTWZoom.Porcentaje;
        EfectoMirillaCanvasGroup.alpha =1f- PTWZoom.Porcentaje;
        MirillaZoomTransform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 5f, PTWZoom.Porcentaje);
    }

    private void Update()
    {
        

        // Only while zoomed with a WeaponZoom set; a positive offset lowers the field of view. The
        // result is clamped to the slider range, e.g. max 60, fov 58 and offset -5 give 63,
        // clamped to 60.
        if (ZoomMirilla&& WeaponZoom!=null && InputPTW.CamaraOffset.z != 0)
        {
            zoomCameraSettings.fovdefault += -InputPTW.CamaraOffset.z;
            

            zoomCameraSettings.fovdefault = zoomCameraSettings.fovdefault > SliderZoom.maxValue ? SliderZoom.maxValue : zoomCameraSettings.fovdefault;
            zoomCameraSettings.fovdefault = zoomCameraSettings.fovdefault < SliderZoom.minValue ? SliderZoom.minValue : zoomCameraSettings.fovdefault;
            SliderZoom.value = zoomCameraSettings.fovdefault;
            WeaponZoom.UpdateCameraSettings(zoomCameraSettings);
            AudioZoom.Play();
        }
        // The avatar position is read before Matarme. If Matarme returns null, EstoyMuriendo stays
        // true and the kill is tried again next frame.
        if (Opciones.EstoyMuriendo)
        {
            if (!Opciones.Yo.Muerto)
            {
                Vector3 PosicionCreacionParticula = Minijuego.MiAvatar.transform.position;

                JugadorBase yomuero = Minijuego.Matarme(HelperNetWork.IDUsuario);
                if (yomuero != null)
                {
                    MetaversoController.SendMensaje(new Muerto_MSG(PosicionCreacionParticula, yomuero.EstadoJugador, HelperNetWork.IDUsuario, Opciones.UltimoDisparoEjecutor));
                    Opciones.EstoyMuriendo = false;
                }
            }
        }
        // Copies the local player's life into the network helper every frame, dead or alive.
        HelperNetWork.Vida.value = MinijuegoBase.Yo.Vida;
        
    }

    /// <summary>
    /// Must run before Update, which uses Minijuego and Opciones. Balls of 0 means infinite ammo,
    /// which shows the infinity icon and hides the total; FinMirillaOff(null) starts the scope
    /// unzoomed.
    /// </summary>
    public override void Init(MinijuegoBase minijuego)
    {

        base.Init(minijuego);
        MirillaZoomTransform = EfectoMirillaCanvasGroup.transform;
        Minijuego = (MinijuegoPaintBall)minijuego;
        Opciones = (OpcionesPaintBall)minijuego.OpcionesMinijuegoData;
        Opciones.Init();

        if (Opciones.Balls == 0)
        {
            BolasInifinitas = true;
        }
        else
        {
            BolasInifinitas = false;
        }
        Inifinito.SetActive(BolasInifinitas);

        BalasTotales.gameObject.SetActive(!BolasInifinitas);
        FinMirillaOff(null);
        BalasTotales.text = Opciones.Balls.ToStringSeparacion(20);
        BalasUsadas.text = "0";
        MinijuegoBase.Yo.ResetVida();
    }

    public override void CrearSistemaParticulasMuerte(Vector3 posicionMuerto)
    {
        base.CrearSistemaParticulasMuerte(posicionMuerto);
        
    }

    public void UpdateBalas()
    {

        Opciones.BalasUsadas++;
        BalasUsadas.text = Opciones.BalasUsadas.ToStringSeparacion(20);

    }
    /// <summary>
    /// Adds PuntosPorDisparoAcertado to the local player, refreshes the score text and returns the
    /// AddPuntos result.
    /// </summary>
    public int DisparoOK()
    {
        int puntos=AddPointsJugador(MinijuegoBase.Yo.IDJugador, Opciones.PuntosPorDisparoAcertado);
        Puntos.text = MinijuegoBase.Yo.Puntos.Puntos.value.ToStringSeparacion(2);
        
        return puntos;
    }

    

    public int AddPointsJugador(long IDjugador,int puntos)
    {
        return Minijuego.AddPuntos(IDjugador, puntos, "");
    }
    public void SetPointsJugador(long IDjugador, int puntos)
    {
        Minijuego.SetPuntos(IDjugador, puntos, "");
    }

    /// <summary>
    /// Setting ZoomMirilla first starts the animation; the stored settings and WeaponZoom are what
    /// Update then uses for scroll zoom.
    /// </summary>
    internal void ZoomChange(bool isZoom, ZoomSettings zoomCameraSettings, WeaponZoom WeaponZoom)
    {
        ZoomMirilla = isZoom;
        SliderZoom.value = zoomCameraSettings.fovdefault;
        this.zoomCameraSettings = zoomCameraSettings;
        this.WeaponZoom = WeaponZoom;
    }

    /// <summary>
    /// Clearing the flag lets InitWaponReloadSystem refill the last known reload system for the new
    /// round.
    /// </summary>
    public override void PreReplayMinijuego()
    {
        base.PreReplayMinijuego();
        IniciadoWeaponReloadSystem = false;
        if (WeaponReloadSystem != null)
        {
            InitWaponReloadSystem(WeaponReloadSystem);
        }
        
    }
    /// <summary>
    /// Runs once per round; Balls of 0 sets the maximum to int.MaxValue so ammo never runs out, and
    /// the magazine starts full.
    /// </summary>
    internal void InitWaponReloadSystem(WeaponReloadSystem weaponReloadSystem)
    {
        if (!IniciadoWeaponReloadSystem && Opciones != null)
        {
            WeaponReloadSystem = weaponReloadSystem;
            WeaponReloadSystem.MaxBulletCount = Opciones.Balls != 0 ? Opciones.Balls : int.MaxValue;
            WeaponReloadSystem.BulletCount = WeaponReloadSystem.MaxBulletCount;
            IniciadoWeaponReloadSystem = true;

        }
    }

    internal void MirillaVisible(bool v)
    {
        Mirilla.gameObject.SetActive(v);
    }

    /// <summary>
    /// Delay between shots, e.g. 2 balls per second gives 0.5 seconds.
    /// </summary>
    internal float DameDelayArma()
    {
        return 1f / Opciones.BallsPerSecond;
    }
}
