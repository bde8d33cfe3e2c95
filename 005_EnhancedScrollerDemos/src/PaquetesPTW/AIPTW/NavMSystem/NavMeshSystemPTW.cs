// The author's own code, missing from the tree, written from its callers (MainPruebas):
// PaquetesPTW.AIPTW.NavMSystem.NavMeshSystemPTW, the entry point of the author's navigation package:
// SetObjectAsLocalMeshBuilder makes an object build the navigation mesh around itself (it gets a
// LocalNavMeshBuilderPTW, once) and returns that builder.
using UnityEngine;

namespace PaquetesPTW.AIPTW.NavMSystem
{
	public static class NavMeshSystemPTW
	{
		public static LocalNavMeshBuilderPTW SetObjectAsLocalMeshBuilder(GameObject Objeto)
		{
			if (Objeto == null)
				return null;
			LocalNavMeshBuilderPTW Builder = Objeto.GetComponent<LocalNavMeshBuilderPTW>();
			if (Builder == null)
				Builder = Objeto.AddComponent<LocalNavMeshBuilderPTW>();
			return Builder;
		}
	}
}
