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

	/// <summary>
	/// Splits on '\n' only; offsets skip the newline, so paragraph two of "ab\ncd" gets 2..4, not
	/// 3..5. Empty text yields one empty paragraph.
	/// </summary>
	public void Init(string text, TMPInputFieldPTW padre)
	{
		string[] array = text.Split("\n".ToCharArray());
		this.Parrafos.Clear();
		int num = array.Length;
		int num2 = 0;
		int num3 = 0;
		for (int i = 0; i < num; i++)
		{
			num3 = num2 + array[i].Length;
			ParrafoInfo item = new ParrafoInfo(array[i], num2, num3, padre);
			num2 += array[i].Length;
			this.Parrafos.Add(item);
		}
	}

	public ParrafosInfo()
	{
	}

	public List<ParrafoInfo> Parrafos = new List<ParrafoInfo>();
}
