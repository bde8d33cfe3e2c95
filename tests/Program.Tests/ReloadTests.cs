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

	// water-volumetric (001-a): a new round lake ("Round water") and a box lake, saved and opened again from the recents: each
	// comes back as a lake of its own shape, its template's water body (the lake saves its water's XML, MeshesPTW.ToBytes;
	// its EsAguaRedonda picks the template, EnviromentPTW.CrearAguaFromXML 001:749).
	[Fact]
	public void RoundLake_SavedAndReopenedIsRound()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		editor.CrearAguaRedonda_click();
		editor.CrearAguaCuadrada_Click();
		var antes = editor.Objetos.ToList();
		var datos = Game.Save(editor);
		editor.LoadAll_Click();
		Game.Find<RecientesController>().CargarSIX(datos);
		Assert.True(Game.Until(() => !helperPTW.CargandoFichero && editor.Objetos.Count(o => !antes.Contains(o) && o.AssetMesh.Nombre == "New Water") == 2));
		var lagos = editor.Objetos.Where(o => !antes.Contains(o) && o.AssetMesh.Nombre == "New Water").Select(o => o.Objeto.GetComponentInChildren<AguaVolumetricaPTW>(true)).ToList();
		Mesh Cuerpo(AguaVolumetricaPTW agua) => agua.GetComponentInChildren<MeshFilter>(true).sharedMesh;
		Assert.Same(Cuerpo(EnviromentPTW.AguaRedondaItem), Cuerpo(Assert.Single(lagos, a => a != null && a.EsAguaRedonda)));
		Assert.Same(Cuerpo(EnviromentPTW.BoxWater), Cuerpo(Assert.Single(lagos, a => a != null && !a.EsAguaRedonda)));
	}
}
