// A scene holding a store asset, saved (File > Save) and opened again from the recents, as its user does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ReloadTests
{
	// mm-file-load + scene-model-save-load: a new experience with a store asset (a bundle from the store), saved, opened
	// again from the recents window: the load reads the scene file's bundle list, fetches the store asset's bundle again
	// as the unity3d bundle it is (LoadMeshMakerFile 864-873, MMtype.Unity3d = the store's mm 0) and ends; the reopened
	// scene holds the store asset's object under its scene name, and its bundle is loaded in the scene.
	[Fact]
	public void SceneWithAStoreAsset_SavedAndReopened()
	{
		Game.LogIn();
		var errores = new List<string>();
		Application.LogCallback log = (m, st, t) => { if (t == LogType.Exception) lock (errores) errores.Add(m); };
		Application.logMessageReceived += log;
		try
		{
			var editor = Game.NewExperience();
			string nombre = "Silla" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
			var objeto = Game.DeLaTienda(editor, nombre, TipoGameObject.Asset3D, Game.Bundle + "[" + nombre + "]\nMeshFilter+MeshRenderer\nMeshFilter/Pata=MeshFilter+MeshRenderer\n");
			string idBundle = objeto.AssetMesh.AssetDB.Bundle.IDBundle;
			string enEscena = objeto.AssetMesh.Nombre;
			var datos = Game.Save(editor);
			editor.LoadAll_Click();
			Game.Find<RecientesController>().CargarSIX(datos);
			Assert.True(Game.Until(() => !helperPTW.CargandoFichero && editor.Objetos.Any(o => o != objeto && o.AssetMesh.Nombre == enEscena)));
			lock (errores) Assert.Empty(errores);
			var bundle = helperPTW.escenaMM.DameBundlebyID(idBundle, false);
			Assert.NotNull(bundle);
			Assert.NotNull(bundle.AssetBundle);
			Assert.NotNull(bundle.AssetBundle.LoadAsset(nombre));
		}
		finally
		{
			Application.logMessageReceived -= log;
		}
	}
}
