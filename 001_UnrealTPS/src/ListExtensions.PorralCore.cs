// The author's own code, missing from the tree, written from its callers: the members of the author's
// ListExtensions (PorralCore.ListExtensions in the callers) that the copy in ListExtensions.cs lacks.
using System.Collections.Generic;

public static partial class ListExtensions
{
	/// <summary>Añade el elemento si la lista no lo tiene ya. Devuelve true si lo ha añadido.</summary>
	public static bool AddIfnoExist<T>(this List<T> Lista, T Item)
	{
		if (Lista.Contains(Item)) return false;
		Lista.Add(Item);
		return true;
	}

	/// <summary>Añade los elementos que la lista no tiene ya.</summary>
	public static void AddIfnoExist<T>(this List<T> Lista, IEnumerable<T> Items)
	{
		if (Items == null) return;
		foreach (T Item in Items)
		{
			if (!Lista.Contains(Item)) Lista.Add(Item);
		}
	}

	/// <summary>Quita de la lista cada uno de los elementos (la primera aparición de cada uno).</summary>
	public static void Remove<T>(this List<T> Lista, IEnumerable<T> Items)
	{
		if (Items == null) return;
		foreach (T Item in new List<T>(Items))
		{
			Lista.Remove(Item);
		}
	}

	/// <summary>Una lista nueva con los mismos elementos (null si la lista es null).</summary>
	public static List<T> Clone<T>(this List<T> Lista)
	{
		if (Lista == null) return null;
		return new List<T>(Lista);
	}
}
