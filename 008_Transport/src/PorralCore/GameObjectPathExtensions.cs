// The author's own code, missing from the tree, written from its callers (NetSyncBasePTW, whose network
// id hashes it): PorralCore's GameObject.PathCompleto, the object's full path in the scene hierarchy,
// the names from the root down separated by "/" (e.g. "Mundo/Avatares/Jugador").
using System.Text;
using UnityEngine;

namespace PorralCore
{
	public static class GameObjectPathExtensions
	{
		/// <summary>
		/// Ruta completa en la jerarquía: "Raiz/Hijo/Nieto". Un objeto sin padre da solo su nombre.
		/// </summary>
		public static string PathCompleto(this GameObject Objeto)
		{
			Transform T = Objeto.transform;
			StringBuilder sb = new StringBuilder(T.name);
			T = T.parent;
			while (T != null)
			{
				sb.Insert(0, T.name + "/");
				T = T.parent;
			}
			return sb.ToString();
		}
	}
}
