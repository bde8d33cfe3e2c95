/*
 * Finish rule that combines a time limit and a points target. Its bytes are the outer type byte
 * followed by the complete byte blocks of the nested time rule and the nested points rule, and
 * each nested block carries its own type byte.
 */
using System;

[Serializable]
public class FinisGameTimeorPoints : FinishGameBase_data
{
    public FinishGameTime FinishTime;
    public FinishGamePuntos FinishPuntos;
    public FinisGameTimeorPoints()
    {
        Tipo = FinishGameTipo.Time_or_Points;
        FinishTime = new FinishGameTime();
        FinishPuntos = new FinishGamePuntos();
    }
    public override byte[] ToBytes()
    {
        base.ToBytes();
        writer.WriteBytes(FinishTime.ToBytes());
        writer.WriteBytes(FinishPuntos.ToBytes());
        return writer.Bytes;
    }
 
    public override int FromBytes(byte[] datos, int pos)
    {
        base.FromBytes(datos, pos);
        // Each nested FromBytes starts at the offset where the previous read stopped and returns
        // where it stopped itself, so the two blocks must be read in the same order ToBytes writes
        // them.
        reader.Position = FinishTime.FromBytes(datos, reader.Position);
        reader.Position = FinishPuntos.FromBytes(datos, reader.Position);
        return reader.Position;
    }
}
