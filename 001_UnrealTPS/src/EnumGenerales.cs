/// <summary>
/// Small shared enums; TogglePTWValor pairs Off=0 and On=1 with negative Error=-3 and Nulo=-2.
/// </summary>
public enum TogglePTWValor { Error = -3, Nulo = -2, Off = 0, On = 1 }

public enum TipoCancion
{
    Cancion = 0,
    Talk = 1,
}


public enum TipoElementoSeleccionadoInventorio
{
    Hierva,
    Asset
}
