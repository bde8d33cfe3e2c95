/// <summary>
/// Holds one public byte, Happy; Ologin keeps a shared instance.
/// </summary>
public class Emociones
{
    public byte Happy;
}
