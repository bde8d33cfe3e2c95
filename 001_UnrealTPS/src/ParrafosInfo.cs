/*
 * Splits text on newlines into ParrafoInfo entries with running offsets, and clears earlier
 * entries first.
 */
using System;
using System.Collections.Generic;

public class ParrafosInfo
{
	public int Length
	{
		get
		{
			return this.Parrafos.Count;
		}
	}

	public void Init(string text, TMPInputFieldPTW padre)
	{
		string[] lineas = text.Split("\n".ToCharArray());
		this.Parrafos.Clear();
		int cantidad = lineas.Length;
		int inicio = 0;
		int fin = 0;
		for (int i = 0; i < cantidad; i++)
		{
			fin = inicio + lineas[i].Length;
			ParrafoInfo item = new ParrafoInfo(lineas[i], inicio, fin, padre);
			// The offset advances by the line length alone, without counting the newline, so
			// "ab\ncd" gives lines at 0–2 and 2–4.
			inicio += lineas[i].Length;
			this.Parrafos.Add(item);
		}
	}

	public ParrafosInfo()
	{
	}

	public List<ParrafoInfo> Parrafos = new List<ParrafoInfo>();
}
