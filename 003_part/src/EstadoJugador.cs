/*
 * Declares four enums: player states, player kinds, the conditions that end a game and the
 * minigame kinds, with descriptive labels on four of the finish conditions.
 */
using PorralCore;

public enum EstadoJugador
{
    PartidaTerminada,
    Jugando,
    ModoEspera,
    EliminadoModoDios,
    MuertoyEsperandoaVolveraEmpezar,
    EspectadorTercerPersona, 
}

public enum TipoJugador
{
    NoDefinido = 0,
    Tipo1  = 1,
    Tipo2  = 2,
    /// <summary>
    /// Shotter and Medical have no explicit values, so they take 3 and 4 after Tipo2 = 2.
    /// </summary>
    Shotter, Medical,
}

public enum FinishGameTipo
{
    Nodefinido = -1,
    [PTW_EnumDescription("Game finish by Time")]
    Time = 0,
    [PTW_EnumDescription("Game finish by Points")]
    Points = 1,
    [PTW_EnumDescription("Finish by Point or by Time")]
    Time_or_Points = 2,
    [PTW_EnumDescription("Finish when arraive to Meta")]
    Meta = 3,
    /// <summary>
    /// These take 4, 5 and 6, continuing from Meta = 3.
    /// </summary>
    NoFinishGame, RemainsNumberofPoints, RemainsLastMan,
}

public enum TipoMinijuego
{
    Nodefinido = 0,
    PaintBall = 1
}
