// The author's own code, missing from the tree, written from its callers: GenericListOutput.AddPTW, add
// an entry to a report list once.
using System.Collections.Generic;

public static class GenericListOutput
{
	public static void AddPTW<T>(this List<T> Lista, T Item)
	{
		if (Lista == null || Lista.Contains(Item)) return;
		Lista.Add(Item);
	}
}
