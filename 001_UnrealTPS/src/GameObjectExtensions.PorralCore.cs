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
}
