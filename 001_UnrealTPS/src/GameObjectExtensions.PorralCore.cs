// The author's own code, missing from the tree, written from its callers: the members of the author's
// GameObjectExtensions (SolvotoCore/PorralCore in the callers) that the copy in GameObjectExtensions.cs
// lacks.
using UnityEngine;

public static partial class GameObjectExtensions
{
	/// <summary>El componente T del objeto; si no lo tiene, se lo añade.</summary>
	public static T AddComponentSiNoExiste<T>(this GameObject go) where T : Component
	{
		T componente = go.GetComponent<T>();
		if ((Component)componente == null) componente = go.AddComponent<T>();
		return componente;
	}

	/// <summary>Los componentes T de los hijos directos del objeto (ni el objeto ni los nietos), activos o no.</summary>
	public static T[] GetComponentsInChildrens_SinDescendencia<T>(this GameObject go) where T : Component
	{
		var lista = new System.Collections.Generic.List<T>();
		foreach (Transform hijo in go.transform)
		{
			lista.AddRange(hijo.GetComponents<T>());
		}
		return lista.ToArray();
	}
}
