// The author's own code, missing from the tree, written from its callers: Escena_Mesh, the mesh
// editor's scene (CintaMain_MeshEditor.Escena). It holds the AssetMesh rows the editor creates
// (AddAsset) and stops the path actions that finish while a Six plays (ActionPathActivo_Remove).
using System.Collections.Generic;

public class Escena_Mesh
{
	/// <summary>Las filas de la escena del editor, en el orden en que se añadieron.</summary>
	public List<AssetMesh> Assets = new List<AssetMesh>();

	/// <summary>Añade la fila a la escena (una sola vez).</summary>
	public void AddAsset(AssetMesh asset)
	{
		Assets.AddIfnoExist(asset);
	}

	/// <summary>
	/// Quita el path de acción de los paths activos de la escena; Finalizado queda en el path.
	/// </summary>
	public void ActionPathActivo_Remove(PathGameObject ActionPath, bool Finalizado)
	{
		helperPTW.escenaMM.PathActivos_Remove(ActionPath);
		ActionPath.ActionPathFinalizado = Finalizado;
	}
}
